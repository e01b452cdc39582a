/*
 * Every frame, resizes this object's Image to its current sprite's native pixel size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix.Lobby
{
    public class AutoSizeDelta : MonoBehaviour
    {
        Image image;
        void Awake()
        {
            // Requires an Image on the same GameObject, otherwise Update fails on a missing
            // component.
            image = GetComponent<Image>();
        }

        void Update()
        {
            image.SetNativeSize();
        }
    }
}

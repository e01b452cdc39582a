/*
 * Hands out fish and bullet prefabs by type from one lazily built instance, loading each prefab
 * once and caching it per type. Fish types become prefab indexes through a map deserialized from
 * the MapObject text resource at construction, while bullet types go straight into the asset path.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace DorreRix
{
	public class InGameObjectFactory
	{
		private static InGameObjectFactory instance;
		private Dictionary<int,GameObject> fishMap;
		private Dictionary<int,GameObject> bulletMap;
		public MapObject map;
		private InGameObjectFactory()
		{
			this.map = JsonConvert.DeserializeObject<MapObject>(Resources.Load<TextAsset>("MapObject").ToString());
			fishMap = new Dictionary<int, GameObject>();
			bulletMap = new Dictionary<int, GameObject>();
		}

		public static InGameObjectFactory Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new InGameObjectFactory();
				}

				return instance;

			}
			private set { }
		}

		public GameObject GetFishPrefabByFishType(int fishType)
		{
			// With no matching entry the index stays 0, so the path ends in Fish0.prefab.
			int fishIndex = 0;
			for (int i = 0; i < map.fish.Count; i++)
			{
				if (map.fish.ElementAt(i).Value.type == fishType)
				{
					fishIndex = map.fish.ElementAt(i).Value.index;
					break;
				}
					
			}
			// The cache is keyed by type rather than index, so the scan above still runs on every
			// call.
			if (!fishMap.ContainsKey(fishType))
			{
				GameObject resource =	LoadResource.Instance.Load<GameObject>("Assets/CaPro/FishResources/InGame/Objects/Fish/Fish" + fishIndex + ".prefab");
					fishMap.Add(fishType, resource);
			}
			return fishMap[fishType];
		}
		public GameObject GetBulletPrefabByBulletType(int bulletType)
		{
			if (!bulletMap.ContainsKey(bulletType))
			{
				GameObject resource =	LoadResource.Instance.Load<GameObject>("Assets/CaPro/FishResources/InGame/Objects/Bullet" + bulletType + ".prefab");
				bulletMap.Add(bulletType, resource);
			}
			return bulletMap[bulletType];
		}
	}
}

/*
 * Holds one lazily created shared list of chat objects; SetNotify appends to it and Clear swaps in
 * a fresh list.
 */
using System.Collections.Generic;

namespace DorreRix
{
	public class CacheChatManager
	{
		private static CacheChatManager _instance;
		public List<ChatObject> listNotify = new List<ChatObject>();
		private CacheChatManager()
		{
		}

		public static CacheChatManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CacheChatManager();
				}

				return _instance;
			}
		}

		public void SetNotify(ChatObject chatObj)
		{
			listNotify.Add(chatObj);
		}

		public void Clear()
		{
			// Earlier references to listNotify keep the old items.
			listNotify = new List<ChatObject>();
		}
	}
}

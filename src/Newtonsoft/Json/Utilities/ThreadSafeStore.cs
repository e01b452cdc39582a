using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    //internal means that class only can access from library inside
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;

        // ThreadSafeStore is a wrap container
        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            //compare creater is null?
            if (creator == null)
            {
                 throw new ArgumentNullException("creator");
            }
            _creator = creator;
        }

        /// <summary>
        /// Reads take no lock. Adding to an existing store builds a copy and swaps the reference,
        /// so readers see either the old or the new dictionary.
        /// </summary>
        public TValue Get(TKey key)
        {
            //compare _store
            if (_store == null)
            {
                return AddValue(key);
            }

            //get data from _store by key to the val (check value by key)
            TValue val;
            if (!_store.TryGetValue(key, out val))
            {
                return AddValue(key);
            }

            //return val (return the value by key)
            return val;
        }

        /// <summary>
        /// The creator runs outside the lock, so concurrent misses on one key may each call it;
        /// only the first stored value is kept.
        /// </summary>
        private TValue AddValue(TKey key)
        {
            //Invoke creator to get the value
            TValue val = _creator(key);

            //lock thread, only 1 func is using, not allow for using this func with another func
            //(other func use this func have to wait util it got unlock)
            lock (_lock)
            {
                if (_store == null)
                {
                    //re-crerate with store
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = val;
                }
                else
                {
                    //check value by key
                    TValue existingValue;
                    // Another thread stored this key first, so return its value and drop ours;
                    // every caller then gets the same value.
                    if (_store.TryGetValue(key, out existingValue))
                    {
                        //return the stored value because the key already exists
                        return existingValue;
                    }

                    //set new Dictionary for the _store
                    Dictionary<TKey, TValue> dictionary
                        = new Dictionary<TKey, TValue>(_store);
                    //set store
                    dictionary[key] = val;

                    //set temp store to the _store
                    _store = dictionary;
                }
                //return val
                return val;
            }
        }
    }
}

using System.Collections.Generic;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Wraps the user data sources of one form; failures from the UI API are rethrown as
    /// UserDatasouceException naming the uid or index and the form.
    /// </summary>
    public class UserDatasourceCollection : IEnumerable<B1UserDatasource>
    {
        private readonly B1Form _b1Form;
        /// <summary>
        /// Created on first lookup by uid, and never cleared or invalidated, so a wrapper fetched
        /// once is reused for the life of this collection.
        /// </summary>
        private Dictionary<string, B1UserDatasource> _cachedUid;

        public UserDatasourceCollection(B1Form b1Form)
        {
            _b1Form = b1Form;
        }

        /// <summary>
        /// Adds a new user datasource.
        /// Note! It is advised to perform an update on the SBO.UI form afterwards, using the refresh method.
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="type"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public B1UserDatasource Add(string uid, SAPbouiCOM.BoDataType type, int length)
        {
            try
            {
                // Any failure from the UI API, such as a duplicate uid, is replaced by
                // UserDatasouceException, so the original exception and its message are not kept.
                return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Add(uid, type, length));
            }
            catch
            {
                throw new UserDatasouceException(uid, _b1Form.InnerForm);
            }
        }

        /// <summary>
        /// Adds a new user datasource.
        /// This method cannot be used for BoDataType.dt_SHORT_TEXT, when using the long version of this method needs to be used.
        /// Note! It is advised to perform an update on the SBO.UI form afterwards, using the refresh method.
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public B1UserDatasource Add(string uid, SAPbouiCOM.BoDataType type)
        {
            // A short text data source needs an explicit length, so this overload refuses it
            // before calling the UI API.
            if(type == SAPbouiCOM.BoDataType.dt_SHORT_TEXT)
            {
                throw new UserDatasourceShortTextException(uid);
            }

            try
            {
                // A length of -1 is passed through for types whose size is not set by the caller.
                return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Add(uid, type, -1));
            }
            catch
            {
                throw new UserDatasouceException(uid, _b1Form.InnerForm);
            }
        }

        public B1UserDatasource this[string uid]
        {
            get
            {
                // Lazy creation means a collection that is only used through Add, Count or the
                // index lookup never allocates the cache.
                if (_cachedUid == null)
                {
                    _cachedUid = new Dictionary<string, B1UserDatasource>();
                }

                // A hit returns the cached wrapper without asking the form, so the UI API is
                // queried at most once per uid.
                if (_cachedUid.ContainsKey(uid))
                {
                    return _cachedUid[uid];
                }

                try
                {
                    var ds = new B1UserDatasource(_b1Form.InnerFormUserDataSources.Item(uid));
                    // Only successful lookups are cached; a uid that fails throws every time and
                    // is never stored.
                    _cachedUid.Add(uid, ds);
                    return ds;
                }
                catch
                {
                    throw new UserDatasouceException(uid, _b1Form.InnerForm);
                }
            }
        }

        public B1UserDatasource this[int index]
        {
            get
            {
                try
                {
                    // Lookups by index are not cached, so each call builds a new wrapper.
                    return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Item(index));
                }
                catch
                {
                    throw new UserDatasouceException(index, _b1Form.InnerForm);
                }
            }
        }

        public int Count
        {
            // Read live from the form every time, not from the cache, so it also counts data
            // sources never fetched through this collection.
            get { return _b1Form.InnerFormUserDataSources.Count; }
        }

        // Enumerable, so a form can fill it with a collection initializer ({ uid, type, length }).
        public IEnumerator<B1UserDatasource> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

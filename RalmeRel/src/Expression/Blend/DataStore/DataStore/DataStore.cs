/*
 * DataStore loads its XAML component from an embedded resource when it is constructed, then
 * registers itself with a shared global storage. The storage can broadcast a property-change
 * notification to every registered store that is still alive. Registration uses weak references,
 * so the registry never keeps a store alive; collected entries are skipped but stay in the list. A
 * Loading flag is set around each component load so that AssignementAllowed reports false while a
 * store is loading and at least one other store is already registered.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Collections.Generic;

namespace Expression.Blend.DataStore.DataStore
{
    public class DataStoreGlobalStorage
    {

    public bool Loading { get; set; }
        static public DataStoreGlobalStorage Singleton = new DataStoreGlobalStorage();
        /// <summary>
        /// Holds weak references to every DataStore registered so far, in registration order.
        /// </summary>
        private List<WeakReference> registrar;

        public DataStoreGlobalStorage()
        {
            registrar = new List<WeakReference>();
        }

        public void Register(DataStore dataStore)
        {
            registrar.Add(new WeakReference(dataStore));
        }

        public void OnPropertyChanged(string property)
        {
            foreach (var wr in registrar)
            {
                // Target becomes null once the store has been garbage-collected, which the next
                // check filters out.
                DataStore ds = (DataStore)wr.Target;
                if (ds != null)
                {
                    ds.FirePropertyChanged(property);
                }
            }
        }

        public bool AssignementAllowed
        {
            get
            {
                // During the very first store's load nothing is registered yet, so this returns
                // true; only later loads make it false.
                if (this.Loading && registrar.Count > 0)
                    return false;
                else
                    return true;
            }
 
        }


    }

    public class DataStore : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void FirePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public DataStore()
        {
            try
            {
                // The constructor and the resource path are used together: stores without this
                // resource do nothing and are never registered.
                Uri uri = new Uri("/RalmeRel;component/DataStore/DataStore/DataStore.xaml", UriKind.Relative);
                var resource = Application.GetResourceStream(uri);
                if (resource != null)
                    {
                        // The stream is opened only to test that the resource exists, so it is
                        // released right away.
                        resource.Stream.Dispose();
                        // Loading brackets LoadComponent so that AssignementAllowed can tell
                        // component loading apart from ordinary assignment.
                        DataStoreGlobalStorage.Singleton.Loading = true;
                        Application.LoadComponent(this, uri);
                        DataStoreGlobalStorage.Singleton.Loading = false;
                        // A store registers only after its component has loaded, so it gets no
                        // broadcasts raised during its own load.
                        DataStoreGlobalStorage.Singleton.Register(this);
                    }             
            }
            catch (Exception)
            { }
        }
    }
}

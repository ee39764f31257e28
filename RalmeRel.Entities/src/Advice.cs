/*
 * Maps rows of the advices table to objects for LINQ to SQL, so the data context and any bound
 * views can follow edits. Each property setter compares the new value with its storage field. Only
 * when they differ does it raise PropertyChanging before the write and PropertyChanged with the
 * property's name after it. AutoCode is the identity key that the database fills in. The other
 * properties are nullable columns: Code is an integer and the rest are strings capped at 100 or
 * 1000 characters.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace RalmeRel.Entities
{
    /// <summary>
    /// Column attributes that give no Name, as on AutoCode and Code, map to a column named like the
    /// member. The remaining properties name their lowercase columns explicitly.
    /// </summary>
    [Table(Name = "advices")]
    public class Advice : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region constructors
        /// <summary>
        /// Leaves every field at its default, so AutoCode is 0 and every other value is null until
        /// it is set or loaded.
        /// </summary>
        public Advice()
        {
        }
        #endregion 

        #region properties
        private int _AutoCode;
        /// <summary>
        /// IsDbGenerated with AutoSync.OnInsert means the value is read back from the database
        /// after an insert, so a new Advice shows its assigned key once changes are submitted.
        /// </summary>
        [Column(Storage = "_AutoCode", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int AutoCode
        {
            get
            {
                return this._AutoCode;
            }
            set
            {
                // Skipping equal values keeps the data context from recording a change when
                // nothing actually changed.
                if ((this._AutoCode != value))
                {
                    this.SendPropertyChanging();
                    this._AutoCode = value;
                    this.SendPropertyChanged("AutoCode");
                }
            }
        }

        private Nullable<int> _Code;
        [Column(Storage = "_Code", DbType = "Int")]
        public Nullable<int> Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                // Comparison on Nullable<int> is lifted: null != null is false, null != 5 is true
                // and 5 != 5 is false. So clearing a Code that is already null raises no events.
                if ((this._Code != value))
                {
                    this.SendPropertyChanging();
                    this._Code = value;
                    this.SendPropertyChanged("Code");
                }
            }
        }

        private string _DayGZ;
        [Column(Name = "dayGZ", Storage = "_DayGZ", DbType = "NVarChar(100)")]
        public string DayGZ
        {
            get
            {
                return this._DayGZ;
            }
            set
            {
                // String != compares contents, not references, so assigning an equal copy of the
                // same text raises nothing.
                if ((this._DayGZ != value))
                {
                    this.SendPropertyChanging();
                    this._DayGZ = value;
                    this.SendPropertyChanged("DayGZ");
                }
            }
        }

        private string _Fetus;
        [Column(Name = "fetus", Storage = "_Fetus", DbType = "NVarChar(100)")]
        public string Fetus
        {
            get
            {
                return this._Fetus;
            }
            set
            {
                if ((this._Fetus != value))
                {
                    this.SendPropertyChanging();
                    this._Fetus = value;
                    this.SendPropertyChanged("Fetus");
                }
            }
        }

        private string _Favonian;
        [Column(Name = "favonian", Storage = "_Favonian", DbType = "NVarChar(1000)")]
        public string Favonian
        {
            get
            {
                return this._Favonian;
            }
            set
            {
                if ((this._Favonian != value))
                {
                    this.SendPropertyChanging();
                    this._Favonian = value;
                    this.SendPropertyChanged("Favonian");
                }
            }
        }

        private string _Appropriate;
        [Column(Name = "appropriate", Storage = "_Appropriate", DbType = "NVarChar(1000)")]
        public string Appropriate
        {
            get
            {
                return this._Appropriate;
            }
            set
            {
                if ((this._Appropriate != value))
                {
                    this.SendPropertyChanging();
                    this._Appropriate = value;
                    this.SendPropertyChanged("Appropriate");
                }
            }
        }

        private string _Terrible;
        [Column(Name = "terrible", Storage = "_Terrible", DbType = "NVarChar(1000)")]
        public string Terrible
        {
            get
            {
                return this._Terrible;
            }
            set
            {
                if ((this._Terrible != value))
                {
                    this.SendPropertyChanging();
                    this._Terrible = value;
                    this.SendPropertyChanged("Terrible");
                }
            }
        }

        private string _Avoid;
        [Column(Name = "avoid", Storage = "_Avoid", DbType = "NVarChar(1000)")]
        public string Avoid
        {
            get
            {
                return this._Avoid;
            }
            set
            {
                if ((this._Avoid != value))
                {
                    this.SendPropertyChanging();
                    this._Avoid = value;
                    this.SendPropertyChanged("Avoid");
                }
            }
        }
        #endregion

        #region	notify property changed/changing
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every changing notification passes the same shared arguments with an empty property
        /// name. Listeners learn that something is about to change, but not which property.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Called after the field is written; each call builds a new arguments object carrying the
        /// property name.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        #endregion
    }
}

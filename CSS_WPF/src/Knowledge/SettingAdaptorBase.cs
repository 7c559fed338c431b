/*
 * Base class for the settings adaptors. Each one shares a Settings object assigned from outside,
 * and CommandSaveChanges calls the overridable DoSave.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using KnowlegeLib;

namespace Knowledge
{
    class SettingAdaptorBase : DependencyObject, INotifyPropertyChanged
    {
        protected KnowlegeLib.Settings _setting;
        private Common.Command _CommandSaveChanges;

        /// <summary>
        /// Does nothing here. Subclasses override it to write their values, and the save command
        /// calls it.
        /// </summary>
        protected virtual void DoSave()
        {

        }

        /// <summary>
        /// Never set in this class; any meaning it has comes from subclasses.
        /// </summary>
        public bool IsLoaded
        {
            get;
            set;
        }
        /// <summary>
        /// Does nothing here. Subclasses override it to read their values from Settings, which must
        /// be assigned before this is called.
        /// </summary>
        public virtual void Load()
        {

        }

        public KnowlegeLib.Settings Settings
        {
            get
            {
                return _setting;
            }
            set
            {
                _setting = value;
            }
        }

        public ICommand CommandSaveChanges
        {
            get
            {
                if (_CommandSaveChanges == null)
                {
                    _CommandSaveChanges = new Common.Command(DoSave);
                }
                return _CommandSaveChanges;
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}

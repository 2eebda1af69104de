/*
 * Builds the admin window's navigation. The constructor fills ButtonMains with two ButtonMain
 * entries, and each entry owns a user control. Each button's click command copies its control into
 * ControlValue, which the window binds to show the selected page. Buttons appear in insertion
 * order, so the first block's button comes first. Toggle and Info are plain bindable state with no
 * logic here.
 */
using medicine.MVVM;
using medicine.MVVM.Model;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace medicine.Dialog
{
    public class WindowAdminVM : ModelBase
    {
        #region Variables
        readonly Window window;

        #endregion Variables

        #region Properties
        private ObservableCollection<ButtonMain> _ButtonMains;
        public ObservableCollection<ButtonMain> ButtonMains
        {
            get => _ButtonMains;
            set
            {
                SetProperty(ref _ButtonMains, value);
            }
        }

        /// <summary>
        /// This stays null until a button is clicked, so no page is shown at start.
        /// </summary>
        private UserControl _ControlValue;
        public UserControl ControlValue
        {
            get => _ControlValue;
            set
            {
                SetProperty(ref _ControlValue, value);
            }
        }

        private Boolean _Toggle;
        public Boolean Toggle
        {
            get => _Toggle;
            set
            {
                 SetProperty(ref _Toggle, value);
               
            }
        }

    

        private string _Info;
        public string Info
        {
            get => _Info;
            set
            {
                SetProperty(ref _Info, value);
            }
        }


        #endregion Properties

        #region Contructor

        public WindowAdminVM(Window _wd)
        {
            window = _wd;
            ButtonMains = new ObservableCollection<ButtonMain>();
            // The handler is attached before any button is added, so it is raised for both Add
            // calls below.
            ButtonMains.CollectionChanged += ButtonMains_CollectionChanged;
            {
                // Each block declares its own item in a separate scope. The click lambda below
                // therefore captures this block's button and not the other block's.
                var item = new ButtonMain()
                {
                    Icon = new PathGeometry(),
                    NameBtn = "Home",
                    PopupValue = "Home",
                    ControlValue = new MVVM.View.UCAdminItems()
                };
                // The path markup is parsed and added to the empty PathGeometry created just
                // above; both buttons use the same markup.
                item.Icon.AddGeometry(Geometry.Parse("M128,341.333c-23.573,0-42.453,19.093-42.453,42.667s18.88,42.667,42.453,42.667c23.573,0,42.667-19.093,42.667-42.667     S151.573,341.333,128,341.333z M151.467,234.667H310.4c16,0,29.973-8.853,37.333-21.973L424,74.24c1.707-2.987,2.667-6.507,2.667-10.24     c0-11.84-9.6-21.333-21.333-21.333H89.92L69.653,0H0v42.667h42.667L119.36,204.48l-28.8,52.267     c-3.307,6.187-5.227,13.12-5.227,20.587C85.333,300.907,104.427,320,128,320h256v-42.667H137.067     c-2.987,0-5.333-2.347-5.333-5.333c0-0.96,0.213-1.813,0.64-2.56L151.467,234.667z M341.333,341.333c-23.573,0-42.453,19.093-42.453,42.667s18.88,42.667,42.453,42.667     C364.907,426.667,384,407.573,384,384S364.907,341.333,341.333,341.333z"));
                item.CommandClick = new RelayCommand(
                    (obj) =>
                    {
                        // The button's stored control is reused, so going back to this page shows
                        // the instance created in the initializer, not a new one.
                        ControlValue = item.ControlValue;
                    },
                (arg) => true
                );
                ButtonMains.Add(item);
            };
            
            {
                // This follows the first block's pattern; only the popup text and the control
                // differ.
                var item = new ButtonMain()
                {
                    Icon = new PathGeometry(),
                    NameBtn = "Home",
                    PopupValue = "Car",
                    ControlValue = new MVVM.View.UCAdminReport()
                };
                item.Icon.AddGeometry(Geometry.Parse("M128,341.333c-23.573,0-42.453,19.093-42.453,42.667s18.88,42.667,42.453,42.667c23.573,0,42.667-19.093,42.667-42.667     S151.573,341.333,128,341.333z M151.467,234.667H310.4c16,0,29.973-8.853,37.333-21.973L424,74.24c1.707-2.987,2.667-6.507,2.667-10.24     c0-11.84-9.6-21.333-21.333-21.333H89.92L69.653,0H0v42.667h42.667L119.36,204.48l-28.8,52.267     c-3.307,6.187-5.227,13.12-5.227,20.587C85.333,300.907,104.427,320,128,320h256v-42.667H137.067     c-2.987,0-5.333-2.347-5.333-5.333c0-0.96,0.213-1.813,0.64-2.56L151.467,234.667z M341.333,341.333c-23.573,0-42.453,19.093-42.453,42.667s18.88,42.667,42.453,42.667     C364.907,426.667,384,407.573,384,384S364.907,341.333,341.333,341.333z"));
                item.CommandClick = new RelayCommand(
                    (obj) =>
                    {
                        // This lambda captures the second block's item, so a click shows the
                        // report control.
                        ControlValue = item.ControlValue;
                    },
                (arg) => true
                );
                ButtonMains.Add(item);
            };
        }

        private void ButtonMains_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            
        }

        #endregion Contructor
    }
}

/*
 * Holds the bindable state of one navigation button: its icon geometry, label, popup text, a click
 * command supplied by the owner, and the user control the owner shows when it is clicked. The two
 * hover commands only flip PopupOpen, so the view can show and hide the popup. The button itself
 * neither runs CommandClick nor displays ControlValue; WindowAdminVM wires both.
 */
using medicine.MVVM;
using medicine.MVVM.Model;
using medicine.Resources;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace medicine.Dialog
{
    public class ButtonMain:ModelBase
    {
        #region Properties
        private PathGeometry _Icon;
        public PathGeometry Icon
        {
            get => _Icon;
            set
            {
                SetProperty(ref _Icon, value);
            }
        }


        private string _NameBtn;
        public string NameBtn
        {
            get => _NameBtn;
            set
            {
                SetProperty(ref _NameBtn, value);
            }
        }

        private Boolean _PopupOpen;
        public Boolean PopupOpen
        {
            get => _PopupOpen;
            set
            {
                SetProperty(ref _PopupOpen, value);
            }
        }
        private string _PopupValue;
        public string PopupValue
        {
            get => _PopupValue;
            set
            {
                SetProperty(ref _PopupValue, value);
            }
        }


        #endregion Properties

        #region Command
        /// <summary>
        /// Each read of the property returns a new RelayCommand. The commands keep no state of
        /// their own and only set PopupOpen on this instance.
        /// </summary>
        public ICommand CommandMouseOver
        {
            get => new RelayCommand(
                (obj) =>
                {
                    PopupOpen = true;
                },
                (arg) => true
                );
        }
        public ICommand CommandMouseLeave
        {
            get => new RelayCommand(
                (obj) =>
                {
                    PopupOpen = false;
                },
                (arg) => true
                );
        }

        /// <summary>
        /// Unlike the hover commands, the click command is settable storage. This lets the owner
        /// supply an action that reaches outside the button, as WindowAdminVM does when it switches
        /// its shown control.
        /// </summary>
        private ICommand _CommandClick;
        public ICommand CommandClick
        {
            get => _CommandClick;
            set
            {
                SetProperty(ref _CommandClick, value);
            }
        }


        #endregion Command

        #region Properties
        /// <summary>
        /// The control is created once when the button is built and kept here, so returning to a
        /// button shows that same instance with its state.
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

        #endregion Properties
    }
}

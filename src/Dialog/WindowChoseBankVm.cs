using medicine.DataContext;
using medicine.MVVM;
using medicine.MVVM.Model;
using medicine.Resources;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace medicine.Dialog
{
    /// <summary>
    /// Lists the account's banks. Choosing one hands [bank, window] to the caller's command, which
    /// closes the window; ShowDialog then returns true, and false when the window is closed
    /// without a choice.
    /// </summary>
    public class WindowChoseBankVm : ModelBase
    {
        private readonly ICommand chosen;
        private bool isChosen;

        private IEnumerable<tb_bank> _Banks;
        public IEnumerable<tb_bank> banks { get => _Banks; set { SetProperty(ref _Banks, value); } }

        public ICommand choseBank
        {
            get => new RelayCommand(obj =>
            {
                isChosen = true;
                chosen.Execute(obj);
            }, arg => chosen.CanExecute(arg));
        }

        public WindowChoseBankVm(Window wd, ICommand _chosen)
        {
            chosen = _chosen;
            banks = tb_bank.getBanks(Account.accountid);
            wd.Closing += (s, e) =>
            {
                if (isChosen) wd.DialogResult = true;
            };
        }
    }
}

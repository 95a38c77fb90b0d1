/*
 * Backs a role-picking dialog. The constructor loads the role table through Role. OK gathers the
 * rows marked IsSelected into comma-joined RoleName and RoleId strings and closes the window with
 * a true result, while Cancel closes it with false. ReportPermissionViewModel reads RoleName and
 * RoleId from this object after the dialog returns true.
 */
using Common.Models;
using Microsoft.Practices.Prism.Commands;
using Report.Data;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Report.ViewModels.CF
{
    public class SelectRoleViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        #region - Properties -
        /// <summary>
		/// 数据
		/// </summary>
		private DataTable _dataTable;
        /// <summary>
        /// 名称
        /// </summary>
        private string _roleName;
        /// <summary>
		/// 角色ID
		/// </summary>
		private string _roleId;
        #endregion

        #region - Construction -
        public DelegateCommand<Window> OKCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }

        public DataTable DataTable
        {
            get
            {
                return this._dataTable;
            }
            set
            {
                this._dataTable = value;
                this.RaisePropertyChanged("DataTable");
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string RoleName
        {
            get
            {
                return this._roleName;
            }
            set
            {
                this._roleName = value;
                this.RaisePropertyChanged("RoleName");
            }
        }

        /// <summary>
		/// 角色Id
		/// </summary>
		public string RoleId
        {
            get
            {
                return this._roleId;
            }
            set
            {
                this._roleId = value;
                this.RaisePropertyChanged("RoleId");
            }
        }

        public SelectRoleViewModel()
        {
            this.OKCommand = new DelegateCommand<Window>(this.OK);
            this.CancelCommand = new DelegateCommand<Window>(this.Cancel);

            // A fresh Role is created only to load the table, and the dialog's rows are bound to
            // this table.
            this.DataTable = new Role().ProvideValue();
        }

        #endregion

        #region - Command -
        public void OK(Window window)
        {
            // Rows stay in table order. bool.Parse needs every row's IsSelected to read as True or
            // False.
            List<DataRow> selectRow = this.DataTable.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString()) == true).ToList();
            if (selectRow.Count > 0)
            {
                List<string> rolenames = new List<string>();
                List<string> roleids = new List<string>();

                foreach (var item in selectRow)
                {
                    // A selected None row is skipped, matched by its localized text. If it is the
                    // only pick, both results become empty strings and the dialog still closes
                    // with true.
                    if (item["NAME"].ToString() != Language.Get("Lang.None"))
                    {
                        rolenames.Add(item["NAME"].ToString());
                        roleids.Add(item["ID"].ToString());
                    }

                }

                // Names and ids stay in matching order. For rows A (id 3) and B (id 7), this gives
                // RoleName "A,B" and RoleId "3,7".
                this.RoleName = string.Join(",", rolenames.ToArray());
                this.RoleId = string.Join(",", roleids.ToArray());

                if (window != null)
                {
                    window.DialogResult = true;
                    window.Close();
                }
            }
            else
            {
                // With nothing selected, the message shows and the dialog stays open.
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
            }
        }

        public void Cancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
        #endregion
    }
}

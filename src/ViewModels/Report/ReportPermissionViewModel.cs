/*
 * Edits one organization record held as a dictionary keyed by column name. Query loads the row
 * matching Id, and Save posts it as JSON to an add or update endpoint, chosen by whether the row
 * has an ID. SelectRole opens the role dialog and copies back its joined names and ids, and
 * clearing RoleName also clears RoleId. Visibility follows Id, so the view can hide parts until an
 * Id is set.
 */
using Common;
using Common.Utils;
using DataAccess;
using Microsoft.Practices.Prism.Commands;
using Newtonsoft.Json;
using Report.Data;
using Report.ViewModels.CF;
using Report.Views.CF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Report.ViewModels.Report
{
    public class ReportPermissionViewModel: Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        #region - Properties -
        /// <summary>
		/// ID
		/// </summary>
		private int? _id;
        /// <summary>
        /// 名称
        /// </summary>
        private string _roleName;
        /// <summary>
		/// 角色ID
		/// </summary>
		private string _roleId;
        /// <summary>
        /// 数据
        /// </summary>
        Dictionary<string, object> _data;
        #endregion

        #region - Construction -
        /// <summary>
        /// 保存命令
        /// </summary>
        public DelegateCommand<Window> SaveCommand { get; private set; }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand<Window> CloseCommand { get; private set; }


        /// <summary>
        /// 查询命令
        /// </summary>
        public DelegateCommand QueryCommand { get; private set; }

        public DelegateCommand SelectRoleCommand { get; private set; }

        public int? Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                this.RaisePropertyChanged("Id");
                // Visibility is computed from Id, so it needs its own notice whenever Id changes.
                this.RaisePropertyChanged("Visibility");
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
                // An empty or blank name clears RoleId first, so the two stay empty together. A
                // non-empty name leaves RoleId as it is.
                if (string.IsNullOrWhiteSpace(this._roleName))
                {
                    this.RoleId = string.Empty;
                }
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

        /// <summary>
		/// 数据
		/// </summary>
		public Dictionary<string, object> Data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
                this.RaisePropertyChanged("Data");
            }
        }

        public string Visibility
        {
            // Returns visibility names as text: Collapsed when there is no Id, Visible otherwise.
            get { return this.Id == null ? "Collapsed" : "Visible"; }
        }

        public  ReportPermissionViewModel()
        {
                   // The constructor only binds commands and loads nothing. Id must be set and
                   // Query run before Save has any data to work on.
                   this.QueryCommand = new DelegateCommand(this.Query);
            // 保存命令
            this.SaveCommand = new DelegateCommand<Window>(this.Save);

            // 关闭命令
            this.CloseCommand = new DelegateCommand<Window>(this.CloseWindow);

            this.SelectRoleCommand = new DelegateCommand(this.SelectRole);

        }
        #endregion

        #region - Command -

        public void SelectRole()
        {
            SelectRoleWindow selectRoleWindow = new SelectRoleWindow();
            // ShowDialog blocks until the dialog closes. A false or null result, as from Cancel,
            // keeps the current roles.
            bool? dialogResult = selectRoleWindow.ShowDialog();
            if (dialogResult == true)
            {
                string roleName = (selectRoleWindow.DataContext as SelectRoleViewModel).RoleName;
                string roleId = (selectRoleWindow.DataContext as SelectRoleViewModel).RoleId;

                // RoleName is set first. When it is empty, its setter clears RoleId, and the next
                // line sets RoleId from the dialog anyway.
                this.RoleName = roleName;
                this.RoleId = roleId;
            }
        }
        /// <summary>
		/// 查询
		/// </summary>
		public void Query()
        {
            // The ? is a positional parameter, filled from the one-element array passed below,
            // which holds the current Id.
            string sql = @"
                            select
                                o.id,
	                            o.name,
	                            o.alias,
	                            o.type,
	                            o.address,
	                            o.contact,
                                o.status,
                                o.memo,
	                            o.phone
                            from
	                            t_organization o where o.id = ?";
            // Replaces Data as a whole. Save reads upper-case keys (ID, NAME, ALIAS and the rest),
            // so the returned dictionary must use those names, or reading a missing key throws.
            this.Data = DataRequest.QueryDictionary(sql, new object[] { this.Id }, true);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save(Window win)
        {
            // With no loaded data, Save does nothing and the window stays open.
            if (this.Data == null)
            {
                return;
            }

            int? id = Converter.Convert<int?>(this.Data["ID"]);

            // A null ID means a new record. Add sends neither id nor status, while update sends
            // both.
            if (id == null)//新建
            {
                // Every field, type included, goes out as a string. Converter turns whatever the
                // dictionary holds into text before serialization.
                var addParam = new
                {
                    name = Converter.Convert<string>(this.Data["NAME"]),
                    alias = Converter.Convert<string>(this.Data["ALIAS"]),
                    type = Converter.Convert<string>(this.Data["TYPE"]),
                    address = Converter.Convert<string>(this.Data["ADDRESS"]),
                    contact = Converter.Convert<string>(this.Data["CONTACT"]),
                    phone = Converter.Convert<string>(this.Data["PHONE"]),
                    memo = Converter.Convert<string>(this.Data["MEMO"])
                };

                // The checks run name first, then type, and stop at the first empty one with a
                // message, leaving the window open.
                if (string.IsNullOrWhiteSpace(addParam.name))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Name"));
                    return;
                }
                if (string.IsNullOrWhiteSpace(addParam.type))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Types"));
                    return;
                }

                string addJson = JsonConvert.SerializeObject(addParam);

                Result<int?> addResult = DataRequest.Post<int?>("/organization/add", addJson, 300000);

                // Only a Status of exactly "success" counts, and any other text shows the failure
                // message. Setting DialogResult closes a window that was opened with ShowDialog.
                if (addResult.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.AddSuccess"));
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.AddFailed"));
                }


            }
            else//更新
            {
                var updateParam = new
                {
                    id = id,
                    name = Converter.Convert<string>(this.Data["NAME"]),
                    alias = Converter.Convert<string>(this.Data["ALIAS"]),
                    type = Converter.Convert<string>(this.Data["TYPE"]),
                    address = Converter.Convert<string>(this.Data["ADDRESS"]),
                    contact = Converter.Convert<string>(this.Data["CONTACT"]),
                    phone = Converter.Convert<string>(this.Data["PHONE"]),
                    status = Converter.Convert<string>(this.Data["STATUS"]),
                    memo = Converter.Convert<string>(this.Data["MEMO"])
                };
                if (string.IsNullOrWhiteSpace(updateParam.name))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Name"));
                    return;
                }
                if (string.IsNullOrWhiteSpace(updateParam.type))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Types"));
                    return;
                }

                // Status is required only here, since the add path does not send it.
                if (string.IsNullOrWhiteSpace(updateParam.status))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.State"));
                    return;
                }

                string updateJson = JsonConvert.SerializeObject(updateParam);
                Result<int?> updateResult = DataRequest.Post<int?>("/organization/update", updateJson, 300000);

                if (updateResult.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.UpdateSuccess"));
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.UpdateFailed"));
                }
            }
        }
        /// <summary>
		/// 关闭
		/// </summary>
		/// <param name="win"></param>
		public void CloseWindow(Window win)
        {
            // Closes without setting DialogResult, so a ShowDialog caller gets false.
            win.Close();
        }
        #endregion
    }
}

/*
 * Backs a searchable multi-select dialog over a code-and-name table. SaveData holds the full set
 * of rows and DataTable the rows shown, and the filter command scans SaveData on a background
 * worker to narrow DataTable by keyword. OK joins the VALUE and NAME of the rows marked IsSelected
 * into ResultCode and ResultName and closes the window with true, while Cancel closes it with
 * false.
 */
using Common.Models;
using Microsoft.Practices.Prism.Commands;
using Report.Data;
using Report.Models;
using Report.ViewModels.CF;
using Report.Views.CF;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Report.ViewModels.WIN
{
    public class SelectedViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        #region - Properties -
        /// <summary>
		/// 关键词
		/// </summary>
		private string _keyWords;
        /// <summary>
		/// sql
		/// </summary>
		private string _sql;
        /// <summary>
        /// 数据
        /// </summary>
        private DataTable _dataTable;
        private DataTable _saveData;
        private string _resultCode;
        private string _resultName;
        #endregion

        #region - Construction -
        public DelegateCommand FilterCommand { get; private set; }
        public DelegateCommand<Window> OKCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }
        public string KeyWords
        {
            get
            {
                return _keyWords;
            }
            set
            {
                _keyWords = value;
                this.RaisePropertyChanged("KeyWords");
            }
        }

        public string Sql
        {
            get
            {
                return _sql;
            }
            set
            {
                _sql = value;
                this.RaisePropertyChanged("Sql");
            }
        }
        public SelectedViewModel()
        {
            this.OKCommand = new DelegateCommand<Window>(this.OK);
            this.CancelCommand = new DelegateCommand<Window>(this.Cancel);
            // The filter command is bound to Loaded, so each filter request starts its own worker.
            this.FilterCommand = new DelegateCommand(this.Loaded);

        }

        /// <summary>
        /// 设置引用
        /// </summary>
        public Window Win { get; set; }
        #endregion
        #region - Command -
        public void Loaded()
        {
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();

            worker.DoWork += delegate

            {
                // Clone copies only the shown table's columns. DataTable must already be set and
                // have the same column layout as SaveData, since SaveData rows are added to the
                // clone by ItemArray.
                DataTable dt = DataTable.Clone();
                // A blank or missing keyword restores the full set.
                if (string.IsNullOrWhiteSpace(KeyWords))
                {
                    // DataTable then refers to the same object as SaveData, so marks such as
                    // IsSelected show in both.
                    DataTable = SaveData;
                    return;
                }

                //判断输入的是否是汉字
                char[] words = KeyWords.ToCharArray();
                // The whole keyword is tested once per character, so a row that matches can be
                // added several times; the distinct copy below keeps it once.
                for (int i = 0; i < words.Length; i++)
                {
                    // A character in 0x4E00 to 0x9FBB sends the whole keyword to a NAME scan, and
                    // any other character sends it to a VALUE scan. For a keyword mixing both
                    // kinds, both columns are searched, so a row matching either one is kept.
                    if (words[i] >= 0x4E00 && words[i] <= 0x9FBB)
                    {
                        foreach (DataRow dr in SaveData.Rows)
                        {
                            if (dr["NAME"].ToString().Contains(KeyWords))
                            {
                                // ItemArray copies the values, so each filtered row is a new row
                                // with no link to its SaveData row.
                                dt.Rows.Add(dr.ItemArray);
                            }
                        }
                    }
                    else
                    {
                        foreach (DataRow dr in SaveData.Rows)
                        {
                            if (dr["VALUE"].ToString().Contains(KeyWords))
                            {
                                dt.Rows.Add(dr.ItemArray);
                            }
                        }
                    }
                }

                if (dt.Rows.Count > 0)
                {
                    // The distinct copy keeps every column and removes repeats from the loop. If
                    // nothing matches, the previous view stays as it is.
                    DataTable = dt.DefaultView.ToTable(true);
                }
                //更新lisbox的查询结果
            };
            worker.RunWorkerCompleted += delegate (object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
            {
                // A filter that failed says so instead of leaving the old list as if it had run.
                if (e.Error != null)
                {
                    MessageBox.Show(e.Error.Message);
                }
            };
            // RunWorkerAsync returns at once, and DataTable is replaced later, when DoWork
            // finishes.
            worker.RunWorkerAsync();
        }

        public void OK(Window window)
        {
            // Select needs a boolean IsSelected column. Only rows in the current DataTable are
            // read, so marks on rows hidden by the filter are not counted.
            var array = this.DataTable.Select("IsSelected = true");
            if (array.Length > 0)
            {
                List<string> codes = new List<string>();
                List<string> names = new List<string>();
                foreach (var item in array)
                {
                    // A selected None row is skipped, matched by its localized text. Picking only
                    // that row gives empty results and still closes with true.
                    if (item["NAME"].ToString() != Language.Get("Lang.None"))
                    {
                        codes.Add(item["VALUE"].ToString());
                        names.Add(item["NAME"].ToString());
                    }
                }

                // Codes and names stay in matching order. For example, rows (01, A) and (02, B)
                // give ResultCode "01,02" and ResultName "A,B".
                this.ResultCode = string.Join(",", codes.ToArray());
                this.ResultName = string.Join(",", names.ToArray());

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
        #region - Properties -
        public DataTable DataTable
        {
            get { return this._dataTable; }
            set
            {
                this._dataTable = value;
                this.RaisePropertyChanged("DataTable");
            }
        }

        /// <summary>
        /// The caller must set this before filtering, because nothing in this class fills it and
        /// the filter reads its rows.
        /// </summary>
        public DataTable SaveData
        {
            get { return this._saveData; }
            set
            {
                this._saveData = value;
                this.RaisePropertyChanged("SaveData");
            }
        }
        public string ResultCode
        {
            get
            {
                return _resultCode;
            }
            set
            {
                _resultCode = value;
                this.RaisePropertyChanged("ResultCode");
            }
        }

        public string ResultName
        {
            get
            {
                return _resultName;
            }
            set
            {
                _resultName = value;
                this.RaisePropertyChanged("ResultName");
            }
        }
        #endregion

    }
}

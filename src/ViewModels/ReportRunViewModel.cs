/*
 * Drives the report-running screen. It loads the tree of reports the current account may see,
 * builds an input form from the chosen report's variable definitions, substitutes the entered
 * values into that report's SQL, runs it in the background, and exports the result. Query or
 * Search fills two cached tables, ReportDataTable and ReportVariableDataTable, and LoadChildren
 * turns the first into the Node tree bound to Data. Selected must run before Run, because it fills
 * Variables for SelectedItem from the cached variable table, and Run walks Variables to build the
 * final SQL. Every query reads the account name from Application.Current.Properties["Account"]; if
 * that entry is missing, ToString throws.
 */
using Common.Export;
using Common.Utils;
using DataAccess;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Report.Data;
using Report.Models;
using Report.Views.WIN;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Report.ViewModels
{
    /// <summary>
    /// Each setter calls Prism's RaisePropertyChanged so WPF bindings refresh, and it raises the
    /// event even when the value is unchanged.
    /// </summary>
    public class ReportRunViewModel : NotificationObject
    {
        private ObservableCollection<Node> _data;
        /// <summary>
        /// Starts as an empty collection, unlike _data, so Selected and Run can clear and walk it
        /// before any report is picked; HasVariables is computed from it on every read.
        /// </summary>
        private ObservableCollection<ReportVariable> _variables = new ObservableCollection<ReportVariable>();
        private DataTable _dataUser;
        private bool _isLoading = false;
        private DataTable _reportResult;
        private string _sql;
        private string _expressCode;
        private string _expressName;
        private Node _selectedItem;

        public DelegateCommand ExportCommand { get; private set; }
        public DelegateCommand ExportCSVCommand { get; private set; }
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<TreeView> SelectedCommand { get; private set; }
        public DelegateCommand LogCommand { get; private set; }
        public DelegateCommand RefreshCommand { get; private set; }
        public DelegateCommand ExpressCommand { get; private set; }
        public DelegateCommand RunCommand { get; private set; }
        public Action<string> SearchAction { get; set; }
        /// <summary>
        /// LoadChildren marks the node whose Id equals this value as selected and expands its
        /// ancestors.
        /// </summary>
        private int? TempId { get; set; }
        private int Counter { get; set; } = 1;
        /// <summary>
        /// Raw rows of every report visible to the account, filled by Query or Search and read
        /// recursively by LoadChildren.
        /// </summary>
        private DataTable ReportDataTable { get; set; }
        /// <summary>
        /// Variable definitions for all reports, ordered by report and display index; Selected
        /// filters this table by REPORT_ID, so the row order becomes the form's field order.
        /// </summary>
        private DataTable ReportVariableDataTable { get; set; }

        public ObservableCollection<Node> Data { get => _data; set { _data = value; RaisePropertyChanged("Data"); } }
        /// <summary>
        /// HasVariables is raised as well because it is derived from the collection rather than
        /// stored.
        /// </summary>
        public ObservableCollection<ReportVariable> Variables { get => _variables; set { _variables = value; RaisePropertyChanged("Variables"); RaisePropertyChanged("HasVariables"); } }
        public DataTable DataUser { get => _dataUser; set { _dataUser = value; RaisePropertyChanged("DataUser"); } }
        public bool HasVariables { get { return _variables != null && _variables.Count > 0; } }
        public bool IsLoading { get => _isLoading; set { _isLoading = value; RaisePropertyChanged("IsLoading"); } }
        public DataTable ReportResult { get => _reportResult; set { _reportResult = value; RaisePropertyChanged("ReportResult"); } }
        public string SQL { get => _sql; set { _sql = value; RaisePropertyChanged("SQL"); } }
        public string ExpressCode { get => _expressCode; set { _expressCode = value; RaisePropertyChanged("ExpressCode"); } }
        public string ExpressName { get => _expressName; set { _expressName = value; RaisePropertyChanged("ExpressName"); } }
        public Node SelectedItem { get => _selectedItem; set { _selectedItem = value; RaisePropertyChanged("SelectedItem"); } }

        /// <summary>
        /// The commands are created before QueryCommand.Execute, which calls Query synchronously,
        /// so the tree is loaded by the end of construction. Any exception from Query propagates
        /// out of the constructor.
        /// </summary>
        public ReportRunViewModel()
        {
            ExportCommand = new DelegateCommand(Export);
            ExportCSVCommand = new DelegateCommand(ExportCSV);
            QueryCommand = new DelegateCommand(Query);
            SelectedCommand = new DelegateCommand<TreeView>(Selected);
            LogCommand = new DelegateCommand(Log);
            RefreshCommand = new DelegateCommand(Refresh);
            ExpressCommand = new DelegateCommand(Express);
            RunCommand = new DelegateCommand(Run);

            QueryCommand.Execute();
            // Search is exposed as an Action<string> that the view can call directly with its
            // filter text.
            SearchAction = new Action<string>(Search);
        }

        /// <summary>
        /// Builds the Node tree depth-first. It selects the rows whose PARENT_ID equals parentId,
        /// makes a Node for each, and recurses with that row's ID to fill Children. The default of
        /// 0 makes rows with PARENT_ID 0 the top level. The filter compares against a quoted
        /// string: parentId 12 gives PARENT_ID = '12'.
        /// </summary>
        private ObservableCollection<Node> LoadChildren(int? parentId = 0, Node parent = null)
        {
            DataRow[] dataRows = ReportDataTable.Select(string.Format("PARENT_ID = '{0}'", parentId));
            ObservableCollection<Node> collection = new ObservableCollection<Node>();
            foreach (var dataRow in dataRows)
            {
                var id = Converter.Convert<int?>(dataRow["ID"]);
                var node = new Node();
                node.Id = id;
                node.IsExpanded = true;
                node.ParentId = parentId;
                node.Name = Converter.Convert<string>(dataRow["NAME"]);
                // Parent is assigned before the recursive call so that a descendant matching
                // TempId can walk up through this node.
                node.Parent = parent;
                node.Children = LoadChildren(id, node);

                node.Sql = Converter.Convert<string>(dataRow["REPORT_SQL"]);

                // Every node is already created expanded; a TempId match also selects the node and
                // follows the Parent links up to the root.
                if (id == TempId)
                {
                    node.IsExpanded = true;
                    node.IsSelected = true;

                    var ancestor = node.Parent;

                    while (ancestor != null)
                    {
                        ancestor.IsExpanded = true;
                        ancestor = ancestor.Parent;
                    }
                }
                collection.Add(node);
            }
            return collection;
        }

        /// <summary>
        /// Depth-first search of collection and all descendants for the first node whose Id equals
        /// pid. It returns null for a null pid or when nothing matches. With nodes 1 → 3 → 7,
        /// GetParent(Data, 7) descends through 1 and 3 and returns node 7.
        /// </summary>
        public Node GetParent(ObservableCollection<Node> collection, int? pid)
        {
            if (!pid.HasValue) return null;
            Node parent = null;
            foreach (var item in collection)
            {
                if (item.Id == pid)
                {
                    parent = item;
                    break;
                }
                else if (item.Children != null)
                {
                    parent = GetParent(item.Children, pid);
                    // The search stops at the first hit inside a subtree, so when ids repeat, the
                    // earliest node in depth-first order wins.
                    if (parent != null) break;
                }
            }
            return parent;
        }

        public void Query()
        {
            // Loads every variable definition, joining in the SQL of its dictionary by dictionary
            // name; a variable with no matching dictionary gets a null INPUT_DICTIONARY_SQL.
            string reportVariableSql = @"
                 select t.id,
                       t.report_id,
                       t.display_index,
                       t.name,
                       t.variable,
                       t.input_type,
                       t.input_dictionary,
                       t1.sql as input_dictionary_sql,
                       t.input_enum,
                       t.default_value,
                       t.is_display,
                       t.is_editable,
                       t.is_require,
                       t.memo
                  from t_report_variable t
                  left join t_report_dictionary t1 on t.input_dictionary = t1.name
                 order by t.report_id, t.display_index";

            // Hierarchical START WITH / CONNECT BY query. It starts at reports granted to any role
            // of the current account and follows r.id = PRIOR r.parent_id upward, so each granted
            // report brings along all its ancestor folders. DISTINCT drops ancestors reached from
            // several granted reports. The account is embedded with single quotes doubled, so ab'c
            // becomes ab''c inside the literal.
            string reportSql = string.Format(@" 
                                            select distinct *
                                              from t_report r
                                             start with r.id in (select report_id
                                                                   from t_report_role
                                                                  where role_id in (select role_id
                                                                                      from t_user_role ur
                                                                                      left join t_user u
                                                                                        on u.id = ur.user_id
                                                                                     where u.account = '{0}'))
                                            connect by r.id = prior r.parent_id order by r.parent_id", Application.Current.Properties["Account"].ToString().Replace("'", "''"));

            // Both tables are cached; LoadChildren and later Selected calls read them instead of
            // querying again.
            ReportDataTable = DataRequest.Query(reportSql);
            ReportVariableDataTable = DataRequest.Query(reportVariableSql);

            Data = LoadChildren();
        }


        /// <summary>
        /// Same as Query, but a name LIKE filter is added to the START WITH set, so only reports
        /// whose name contains str start the walk, and their ancestors come with them. For example,
        /// str "sale" keeps "Monthly sales" and its folders. A null or empty str reloads the full
        /// tree through Query. Quotes in str are doubled, while % and _ still act as LIKE
        /// wildcards.
        /// </summary>
        public void Search(String str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                string reportVariableSql = @"
                 select t.id,
                       t.report_id,
                       t.display_index,
                       t.name,
                       t.variable,
                       t.input_type,
                       t.input_dictionary,
                       t1.sql as input_dictionary_sql,
                       t.input_enum,
                       t.default_value,
                       t.is_display,
                       t.is_editable,
                       t.is_require,
                       t.memo
                  from t_report_variable t
                  left join t_report_dictionary t1 on t.input_dictionary = t1.name
                 order by t.report_id, t.display_index";

                string reportSql = string.Format(@" 
                                            select distinct *
                                              from t_report r
                                             start with r.id in (select report_id
                                                                   from t_report_role
                                                                  where role_id in (select role_id
                                                                                      from t_user_role ur
                                                                                      left join t_user u
                                                                                        on u.id = ur.user_id
                                                                                     where u.account = '{0}')) and  r.name like '%{1}%'
                                            connect by r.id = prior r.parent_id order by r.parent_id", Application.Current.Properties["Account"].ToString().Replace("'", "''"), str.Replace("'", "''"));

                ReportDataTable = DataRequest.Query(reportSql);
                ReportVariableDataTable = DataRequest.Query(reportVariableSql);

                Data = LoadChildren();
            }
            else
            {
                Query();
            }
        }

        public void Run()
        {
            // Old rows are cleared first, so the grid empties even when validation stops the run
            // or the new query fails.
            if (ReportResult != null)
            {
                ReportResult.Rows.Clear();
            }

            if (SelectedItem != null)
            {
                string sql = SelectedItem.Sql as string;

                foreach (var item in Variables)
                {
                    string data = null;
                    int count = 0;
                    // The selected key is quoted with its quotes doubled; count is the key's
                    // length, so key AB gives data 'AB' and count 2.
                    if (item.InputType.Equals("Dictionary"))
                    {
                        string val = item.DictionaryValue ?? "";
                        data = string.Format("'{0}'", val.Replace("'", "''"));
                        count = val.Length;
                    }
                    else if (item.InputType.Equals("MultipleChoice"))
                    {
                        string temp = "";

                        String codes = "";

                        if (!String.IsNullOrEmpty(item.ExpressCode))
                        {
                            string[] arr = item.ExpressCode.Split(',');

                            foreach (var code in arr)
                            {
                                temp += string.Format(",'{0}'", code.Replace("'", "''"));
                            }

                            codes = temp.Substring(1);
                        }

                        data = codes;
                        count = codes.Length;
                    }
                    else if (item.InputType.Equals("Enum"))
                    {
                        string val = item.EnumValue ?? "";
                        data = string.Format("'{0}'", val.Replace("'", "''"));
                        count = val.Length;
                    }
                    else if (item.InputType.Equals("In"))
                    {
                        if (!string.IsNullOrWhiteSpace(item.InValue))
                        {
                            List<string> inValues = new List<string>();
                            var inArr = item.InValue.Replace("'", "").Split(',');

                            for (int i = 0; i < inArr.Length; i++)
                            {
                                var val = (inArr[i] ?? "").Replace("'", "").Trim();
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    inValues.Add(string.Format("'{0}'", val));
                                }
                            }

                            data = string.Join(",", inValues);
                            count = inValues.Count;
                        }
                    }
                    else if (item.InputType.Equals("Date"))
                    {
                        if (item.DateTimeValue != null)
                        {
                            string val = item.DateTimeValue?.ToString("yyyy-MM-dd");
                            data = string.Format("'{0}'", val);
                            count = val.Length;
                        }
                    }
                    else if (item.InputType.Equals("Number"))
                    {
                        if (item.NumberValue != null)
                        {
                            string val = item.NumberValue?.ToString();
                            data = string.Format("'{0}'", val);
                            count = val.Length;
                        }
                    }
                    else if (item.InputType.Equals("Text"))
                    {
                        if (item.TextValue != null)
                        {
                            string val = item.TextValue.Replace("'", "");
                            data = string.Format("'{0}'", val);
                            count = val.Length;
                        }
                    }

                    // A branch that produced nothing, including unknown types such as the trailing
                    // Button entry, falls back to an empty literal, which is the value the
                    // required check looks for.
                    if (string.IsNullOrWhiteSpace(data))
                    {
                        data = "''";
                    }

                    // An empty Dictionary or Enum selection also yields '' and fails here.
                    // Returning aborts the whole run: the SQL is not executed and ReportResult
                    // stays cleared.
                    if (item.IsRequire && data.Equals("''"))
                    {
                        MessageBox.Show(string.Format(Language.Get("Lang.Alert.Required"), item.Name));
                        return;
                    }

                    // The .length form must be replaced first; otherwise replacing @name would
                    // turn @name.length into the value followed by .length. The replacement is
                    // plain text, so a variable named id also rewrites @identifier into the id
                    // value followed by entifier.
                    if (!string.IsNullOrEmpty(item.Variable))
                    {
                        sql = sql.Replace("@" + item.Variable + ".length", count + "");
                        sql = sql.Replace("@" + item.Variable, data);
                    }
                }
                if (!string.IsNullOrEmpty(sql))
                {
                    // @env_user_account is filled after the report variables, with the account
                    // quoted and its quotes doubled.
                    sql = sql.Replace("@env_user_account", string.Format("'{0}'", Application.Current.Properties["Account"].ToString().Replace("'", "''")));
                }

                if (!string.IsNullOrEmpty(sql))
                {
                    // The query runs on a worker thread. DoWork sets IsLoading, and
                    // RunWorkerCompleted clears it, even after a failure, because DoWork catches
                    // its own exceptions.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += (sender, e) =>
                    {
                        try
                        {
                            IsLoading = true;
                            // SQL records the final statement before execution, so Log can show it
                            // even when the query fails.
                            SQL = sql;
                            ReportResult = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                        }
                        catch (Exception ex)
                        {
                            // The error window is created through the dispatcher because WPF
                            // windows must be created on the UI thread, not on the worker thread.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                TextWindow window = new TextWindow();
                                window.Text = ex.Message;
                                window.ShowDialog();
                            });
                        }
                    };
                    worker.RunWorkerCompleted += (sender, e) =>
                    {
                        IsLoading = false;
                    };
                    worker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Builds a header/field pair from the result's column names, covering every column but the
        /// last, and passes the table and the selected report's name to ExportUtils.ToExcel. A null
        /// result, or one with no columns, shows a message instead.
        /// </summary>
        public void Export()
        {
            List<ExcelGridTextColumn> cols = new List<ExcelGridTextColumn>();

            if (ReportResult != null)
            {
                if (ReportResult.Columns.Count > 0)
                {
                    for (int i = 0; i < ReportResult.Columns.Count - 1; i++)
                    {
                        cols.Add(new ExcelGridTextColumn(ReportResult.Columns[i].ToString(), ReportResult.Columns[i].ToString()));
                    }
                    ExportUtils.ToExcel(ReportResult, cols, SelectedItem.Name);
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Data"));
                    return;
                }
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.SelectExportData"));
                return;
            }

            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.WaybillNumber"), "WAYBILL_NUM"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.TransportNumber"), "TRANSFER_NUM"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.VolumeWeight"), "VOLUMETRIC_WEIGHT"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.Weighing"), "SCALE_WEIGHT"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.PriceWeight"), "WEIGHT"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.Fee"), "TOTAL_AMOUNT"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.Des"), "DES"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.ExpressModel"), "EXPRESS_MODEL_NAME"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.ServiceType"), "SERVICE_TYPE_NAME"));
            cols.Add(new ExcelGridTextColumn(Language.Get("Lang.OperationMemo"), "OPER_MEMO"));
        }

        /// <summary>
        /// Uses the same column selection and checks as Export, but writes through
        /// ExportUtils.ToCSV.
        /// </summary>
        public void ExportCSV()
        {
            List<ExcelGridTextColumn> cols = new List<ExcelGridTextColumn>();
            if (ReportResult != null)
            {
                if (ReportResult.Columns.Count > 0)
                {
                    for (int i = 0; i < ReportResult.Columns.Count - 1; i++)
                    {
                        cols.Add(new ExcelGridTextColumn(ReportResult.Columns[i].ToString(), ReportResult.Columns[i].ToString()));
                    }
                    ExportUtils.ToCSV(ReportResult, cols, SelectedItem.Name);
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Data"));
                }
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.SelectExportData"));
            }
        }

        /// <summary>
        /// Reads tree.SelectedItem and rebuilds Variables for that Node from the cached
        /// ReportVariableDataTable. Each field is seeded from its default, and a final Button entry
        /// is appended. A cleared selection empties the form.
        /// </summary>
        public void Selected(TreeView tree)
        {
            SelectedItem = tree.SelectedItem as Node;
            if (SelectedItem == null)
            {
                Variables.Clear();
                RaisePropertyChanged("HasVariables");
                return;
            }
            // Filters by REPORT_ID as a quoted string, so Id 12 gives REPORT_ID = '12'; the
            // matching rows keep their display_index order from the query.
            DataRow[] dataRows = ReportVariableDataTable.Select(string.Format("REPORT_ID = '{0}'", SelectedItem.Id));
            Variables.Clear();
            foreach (var dataRow in dataRows)
            {
                var name = Converter.Convert<string>(dataRow["NAME"]);
                var variable = Converter.Convert<string>(dataRow["VARIABLE"]);
                var inputType = Converter.Convert<string>(dataRow["INPUT_TYPE"]);
                var inputDictionary = Converter.Convert<string>(dataRow["INPUT_DICTIONARY"]);
                var inputDictionarySQL = Converter.Convert<string>(dataRow["INPUT_DICTIONARY_SQL"]);
                var inputEnum = Converter.Convert<string>(dataRow["INPUT_ENUM"]);
                var defaultValue = Converter.Convert<string>(dataRow["DEFAULT_VALUE"]);
                // Missing flags default to shown, editable and optional.
                var isDisplay = Converter.Convert<bool?>(dataRow["IS_DISPLAY"]) ?? true;
                var isEditable = Converter.Convert<bool?>(dataRow["IS_EDITABLE"]) ?? true;
                var isRequire = Converter.Convert<bool?>(dataRow["IS_REQUIRE"]) ?? false;

                ReportVariable reportVariable = new ReportVariable();
                reportVariable.Name = name;
                reportVariable.Variable = variable;
                reportVariable.InputType = inputType;
                reportVariable.DefaultValue = defaultValue;
                reportVariable.IsDisplay = isDisplay;
                reportVariable.IsEditable = isEditable;
                reportVariable.IsRequire = isRequire;

                // Each Dictionary variable runs its own dictionary SQL and reads VALUE and NAME
                // columns from it. A non-required variable gets an empty key, shown as None,
                // first. Dictionary.Add throws if a key repeats.
                if (inputType.Equals("Dictionary"))
                {
                    Dictionary<string, string> dictionaries = new Dictionary<string, string>();
                    var dict = DataRequest.Query(inputDictionarySQL);
                    if (!reportVariable.IsRequire)
                    {
                        dictionaries.Add("", Language.Get("Lang.None"));
                    }
                    foreach (DataRow dic in dict.Rows)
                    {
                        dictionaries.Add(Converter.Convert<string>(dic["VALUE"]), Converter.Convert<string>(dic["NAME"]));
                    }
                    reportVariable.InputDictionary = dictionaries;
                    reportVariable.InputDataTable = dict;
                    // A default matches either a key or a display name, and the first match's key
                    // is selected; a default given as the visible name therefore still selects by
                    // key.
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        foreach (var kv in dictionaries)
                        {
                            if (kv.Key != null && kv.Key.Equals(defaultValue) || (kv.Value != null && kv.Value.Equals(defaultValue)))
                            {
                                reportVariable.DictionaryValue = kv.Key;
                                break;
                            }
                        }
                    }
                }
                else if (inputType.Equals("MultipleChoice"))
                {
                    Dictionary<string, string> dictionaries = new Dictionary<string, string>();
                    var dict = DataRequest.Query(inputDictionarySQL, DataColumnUtils.IsSelectedDefaultFalse, true);
                    foreach (DataRow dic in dict.Rows)
                    {
                        dictionaries[Converter.Convert<string>(dic["VALUE"])] = Converter.Convert<string>(dic["NAME"]);
                    }
                    var dro = dict.NewRow();
                    dro["NAME"] = Language.Get("Lang.None");
                    dict.Rows.InsertAt(dro, 0);
                    reportVariable.InputDataTable = dict;
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        foreach (var kv in dictionaries)
                        {
                            if (kv.Key != null && kv.Key.Equals(defaultValue) || (kv.Value != null && kv.Value.Equals(defaultValue)))
                            {
                                reportVariable.DictionaryValue = kv.Value;
                                reportVariable.ExpressCode = kv.Key;
                                break;
                            }
                        }
                    }
                }
                else if (inputType.Equals("Enum"))
                {
                    List<string> enums = new List<string>();
                    if (!reportVariable.IsRequire)
                    {
                        enums.Add("");
                    }
                    string[] enumArr = inputEnum.Split(',');
                    foreach (string e in enumArr)
                    {
                        enums.Add(e);
                    }
                    reportVariable.InputEnum = enums.ToArray();

                    foreach (var kv in enumArr)
                    {
                        if (kv != null && kv.Equals(defaultValue))
                        {
                            reportVariable.EnumValue = kv;
                            break;
                        }
                    }
                }
                else if (inputType.Equals("Date"))
                {
                    reportVariable.DateTimeValue = DateUtils.GetTime(defaultValue, "yyyy-MM-dd");
                }
                else if (inputType.Equals("Number"))
                {
                    decimal decimalValue = 0;
                    if (decimal.TryParse(defaultValue, out decimalValue))
                    {
                        reportVariable.NumberValue = decimalValue;
                    }
                }
                else if (inputType.Equals("In"))
                {
                    reportVariable.InValue = defaultValue;
                }
                else if (inputType.Equals("Text"))
                {
                    reportVariable.TextValue = defaultValue;
                }
                else
                {
                    // Any other type ends the loop: variables already added stay in Variables, and
                    // no Button entry is appended.
                    throw new Exception("invalid input variable type");
                }
                Variables.Add(reportVariable);
            }

            // Trailing entry with InputType Button. Run and Express walk it too, and it falls
            // through all their type branches.
            Variables.Add(new ReportVariable() { InputType = "Button" });

            RaisePropertyChanged("HasVariables");
        }

        /// <summary>
        /// Shows the last statement Run prepared; this is null before any run.
        /// </summary>
        public void Log()
        {
            TextWindow window = new TextWindow();
            window.Text = SQL;
            window.ShowDialog();
        }

        /// <summary>
        /// Runs again with the current selection and inputs.
        /// </summary>
        public void Refresh()
        {
            Run();
        }

        /// <summary>
        /// Opens a selection window for each MultipleChoice variable in turn, passing the
        /// variable's option table as both DataTable and SaveData. On OK, ResultCode becomes
        /// ExpressCode, which Run splits on commas into a quoted list, and ResultName becomes
        /// DictionaryValue. Cancelling leaves both unchanged.
        /// </summary>
        public void Express()
        {
            foreach (var item in Variables)
            {
                if (item.InputType.Equals("MultipleChoice"))
                {
                    SelectedWindow select = new SelectedWindow();
                    (select.DataContext as ViewModels.WIN.SelectedViewModel).DataTable = item.InputDataTable;
                    (select.DataContext as ViewModels.WIN.SelectedViewModel).SaveData = item.InputDataTable;
                    if (select.ShowDialog() == true)
                    {
                        item.ExpressCode = (select.DataContext as ViewModels.WIN.SelectedViewModel).ResultCode;
                        item.DictionaryValue = (select.DataContext as ViewModels.WIN.SelectedViewModel).ResultName;
                    }
                }
            }
        }

    }
}

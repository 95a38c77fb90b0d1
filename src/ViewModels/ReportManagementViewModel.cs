/*
 * Backs a screen for managing a tree of reports, each with a SQL text, an ordered list of input
 * variables and a set of permitted roles. Query or Search loads every report row and every
 * variable row into two cached tables. LoadChildren turns the report rows into the bound Node
 * tree. Selected copies one node's fields, its variables and its roles into editable properties.
 * Save, Delete and Clear post JSON to the report endpoints, and after a save the tree is rebuilt
 * from the database. Variable edits change only the in-memory Variables table, whose physical row
 * order is the order that Save sends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Common.Utils;
using DataAccess;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using Report.Data;
using Report.ViewModels.CF;
using Report.Views;
using Report.Views.CF;

namespace Report.ViewModels
{
    /// <summary>
    /// Commands are wired to plain methods and have no CanExecute checks, so each method guards its
    /// own preconditions, such as a missing selection.
    /// </summary>
    public class ReportManagementViewModel : NotificationObject
    {
        /// <summary>
        /// Variables is built with a fixed schema before any report is selected. These column names
        /// are the ones that Selected, AddVariable, Save and the move methods read and write, so
        /// they must stay in step with those methods.
        /// </summary>
        public ReportManagementViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            // Selected reads the tree's SelectedItem directly, so the view passes the TreeView
            // control itself as the command parameter.
            SelectedCommand = new DelegateCommand<TreeView>(Selected);
            CreateCommand = new DelegateCommand(Create);
            ModifyCommand = new DelegateCommand(Modify);
            SaveCommand = new DelegateCommand(Save);
            DeleteCommand = new DelegateCommand(Delete);
            RefreshCommand = new DelegateCommand(Refresh);

            AddVariableCommand = new DelegateCommand(AddVariable);
            ModifyVariableCommand = new DelegateCommand(ModifyVariable);
            DeleteVariableCommand = new DelegateCommand(DeleteVariable);
            MoveUpCommand = new DelegateCommand(MoveUp);
            MoveDownCommand = new DelegateCommand(MoveDown);
            ExportCommand = new DelegateCommand(Export);
            SelectRoleCommand = new DelegateCommand(SelectRole);

            ClearCommand = new DelegateCommand(Clear);
            // Search is exposed as a delegate so the view can invoke it with its search text.
            SearchAction = new Action<string>(Search);

            Variables = new DataTable();
            Variables.Columns.Add(new DataColumn("REPORT_ID", typeof(int)));
            Variables.Columns.Add(new DataColumn("DISPLAY_INDEX", typeof(int)));
            Variables.Columns.Add(new DataColumn("NAME", typeof(string)));
            Variables.Columns.Add(new DataColumn("VARIABLE", typeof(string)));
            Variables.Columns.Add(new DataColumn("INPUT_TYPE", typeof(string)));
            Variables.Columns.Add(new DataColumn("INPUT_DICTIONARY", typeof(string)));
            Variables.Columns.Add(new DataColumn("INPUT_ENUM", typeof(string)));
            Variables.Columns.Add(new DataColumn("DEFAULT_VALUE", typeof(string)));
            Variables.Columns.Add(new DataColumn("IS_DISPLAY", typeof(int)));
            Variables.Columns.Add(new DataColumn("IS_EDITABLE", typeof(int)));
            Variables.Columns.Add(new DataColumn("IS_REQUIRE", typeof(int)));
            Variables.Columns.Add(new DataColumn("MEMO", typeof(string)));
        }

        #region Command
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<TreeView> SelectedCommand { get; private set; }
        public DelegateCommand CreateCommand { get; private set; }
        public DelegateCommand ModifyCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand RefreshCommand { get; private set; }

        public DelegateCommand AddVariableCommand { get; private set; }
        public DelegateCommand ModifyVariableCommand { get; private set; }
        public DelegateCommand DeleteVariableCommand { get; private set; }
        public DelegateCommand MoveUpCommand { get; private set; }
        public DelegateCommand MoveDownCommand { get; private set; }
        public DelegateCommand ExportCommand { get; private set; }
        public DelegateCommand SelectRoleCommand { get; private set; }
        public DelegateCommand ClearCommand { get; private set; }

        public Action<string> SearchAction { get; set; }
        #endregion

        /// <summary>
        /// Filled only by Query or Search. LoadChildren reads this table, so one of those two must
        /// run before the tree is built.
        /// </summary>
        private DataTable ReportDataTable { get; set; }
        /// <summary>
        /// Holds every report's variables at once. Selected filters it in memory by REPORT_ID, so
        /// no database call is made per selection.
        /// </summary>
        private DataTable ReportVariableDataTable { get; set; }

        private ObservableCollection<Node> _data;
        public ObservableCollection<Node> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }

        private DataTable _dataPerm;
        public DataTable DataPerm
        {
            get { return _dataPerm; }
            set
            {
                _dataPerm = value;
                RaisePropertyChanged("DataPerm");
            }
        }

        private DataTable _variable;
        /// <summary>
        /// MoveUp and MoveDown replace this table with a new instance, so code must not keep a
        /// reference to an older Variables table or to its rows.
        /// </summary>
        public DataTable Variables
        {
            get { return _variable; }
            set
            {
                _variable = value;
                RaisePropertyChanged("Variables");
            }
        }
        private string _roleName;
        public string RoleName
        {
            get { return _roleName; }
            // Clearing the name also clears RoleId, so a blank role name never keeps a stale id.
            set
            {
                _roleName = value;
                if (string.IsNullOrWhiteSpace(_roleName))
                {
                    RoleId = string.Empty;
                }
                RaisePropertyChanged("RoleName");
            }
        }

        private string _roleId;
        public string RoleId
        {
            get { return _roleId; }
            set
            {
                _roleId = value;
                RaisePropertyChanged("RoleId");
            }
        }
        private DataRowView _selectedReportVariable;
        public DataRowView SelectedReportVariable
        {
            get { return _selectedReportVariable; }
            set
            {
                _selectedReportVariable = value;
                RaisePropertyChanged("SelectedReportVariable");
            }
        }

        /// <summary>
        /// These backing fields hold the edit form's values. Save reads them rather than the node,
        /// so renaming a report does not change its Node until the tree is reloaded.
        /// </summary>
        private Node _selectedItem;
        private int? _id;
        private string _name;
        private string _parentName;
        private int? _parentId;
        private string _sql;

        public Node SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        public int? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }
        public string ParentName
        {
            get { return _parentName; }
            set
            {
                _parentName = value;
                RaisePropertyChanged("ParentName");
            }
        }
        public int? ParentId
        {
            get { return _parentId; }
            set
            {
                _parentId = value;
                RaisePropertyChanged("ParentId");
            }
        }
        public string SQL
        {
            get { return _sql; }
            set
            {
                _sql = value;
                RaisePropertyChanged("SQL");
            }
        }
        /// <summary>
        /// Id of the report to select after the next reload. Save sets it, and LoadChildren selects
        /// the matching node and expands that node's ancestors.
        /// </summary>
        private int? TempId { get; set; }
        /// <summary>
        /// Shared by Selected and AddVariable to number DISPLAY_INDEX. It is never reset, so the
        /// numbers keep rising across selections. Only their relative order matters, because the
        /// move methods swap them and re-sort by them.
        /// </summary>
        private int Counter { get; set; } = 1;
        /// <summary>
        /// Recursively builds the subtree under parentId by filtering the cached table. The default
        /// of 0 makes rows with PARENT_ID 0 the roots. Each child's Children are built before the
        /// child is added, so the whole tree is complete when the top-level call returns.
        /// </summary>
        private ObservableCollection<Node> LoadChildren(int? parentId = 0, Node parent = null)
        {
            // The id is quoted as text in the filter expression. A null parentId formats as an
            // empty string.
            DataRow[] drs = ReportDataTable.Select(string.Format("PARENT_ID = '{0}'", parentId));
            ObservableCollection<Node> obs = new ObservableCollection<Node>();
            foreach (DataRow dr in drs)
            {
                int? id = Converter.Convert<int?>(dr["ID"]);
                Node node = new Node()
                {
                    Id = id,
                    IsExpanded = true,
                    ParentId = parentId,
                    Name = Converter.Convert<string>(dr["NAME"]),
                    Parent = parent,
                };
                // Children are loaded before the TempId check. A descendant selected deeper in the
                // recursion can therefore walk up through Parent links that are already set.
                node.Children = LoadChildren(id, node);
                node.Sql = Converter.Convert<string>(dr["REPORT_SQL"]);
                // When the node matches TempId, it and every ancestor are expanded, so the saved
                // report is visible and selected after Query rebuilds the tree.
                if (id == TempId)
                {
                    node.IsExpanded = true;
                    node.IsSelected = true;
                    Node p = node.Parent;
                    while (p != null)
                    {
                        p.IsExpanded = true;
                        p = p.Parent;
                    }
                }
                obs.Add(node);
            }
            return obs;
        }

        /// <summary>
        /// The role dialog's choice replaces both RoleName and RoleId, only when the dialog returns
        /// true. Cancelling leaves the current roles unchanged.
        /// </summary>
        public void SelectRole()
        {
            SelectRoleWindow win = new SelectRoleWindow();
            if (win.ShowDialog() == true)
            {
                var name = (win.DataContext as SelectRoleViewModel).RoleName;
                var id = (win.DataContext as SelectRoleViewModel).RoleId;
                // RoleName is set before RoleId. A blank name makes the RoleName setter clear
                // RoleId, and the next line then assigns the dialog's id.
                RoleName = name;
                RoleId = id;
            }
        }

        /// <summary>
        /// Sends the same update as Save for the current form, but with an empty roleId. The local
        /// role fields are cleared only after the server reports success.
        /// </summary>
        public void Clear()
        {
            var variables = new List<Object>();
            int i = 0;
            foreach (DataRow row in Variables.Rows)
            {
                // Index follows the physical row order of Variables, which the move methods keep
                // sorted. The DISPLAY_INDEX column itself is not sent.
                variables.Add(new
                {
                    Index = i++,
                    Id = Id,
                    Name = Converter.Convert<string>(row["NAME"]),
                    Variable = Converter.Convert<string>(row["VARIABLE"]),
                    InputType = Converter.Convert<string>(row["INPUT_TYPE"]),
                    InputDictionary = Converter.Convert<string>(row["INPUT_DICTIONARY"]),
                    InputEnum = Converter.Convert<string>(row["INPUT_ENUM"]),
                    DefaultValue = Converter.Convert<string>(row["DEFAULT_VALUE"]),
                    IsDisplay = Converter.Convert<int>(row["IS_DISPLAY"]),
                    IsEditable = Converter.Convert<int>(row["IS_EDITABLE"]),
                    IsRequire = Converter.Convert<int>(row["IS_REQUIRE"]),
                    Memo = Converter.Convert<string>(row["MEMO"])
                });
            }
            var param = new
            {
                id = Id,
                parentId = ParentId,
                name = Name,
                sql = SQL,
                memo = "",
                roleId = "",
                variables = variables
            };

            var json = JsonConvert.SerializeObject(param);
            var ret = DataRequest.Post<int?>("/report/update", json, 300000);
            if (ret.Status == "success")
            {
                RoleName = string.Empty;
                RoleId = string.Empty;
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + ret.Message);
            }
        }
        /// <summary>
        /// A non-empty term loads matching reports together with their ancestors. An empty or null
        /// term falls back to the full Query.
        /// </summary>
        public void Search(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                string reportvariablesql = @"
                select t.id,
                       t.report_id,
                       t.display_index,
                       t.name,
                       t.variable,
                       t.input_type,
                       t.input_dictionary,
                       t.input_enum,
                       t.default_value,
                       t.is_display,
                       t.is_editable,
                       t.is_require,
                       t.memo
                  from t_report_variable t";

                // The hierarchical query starts at every report whose name contains the term and
                // walks from child to parent through parent_id = id. Each match therefore comes
                // with its whole ancestor chain, and LoadChildren can still reach it from a root.
                string sql = "select t.id, t.parent_id, t.name, t.report_sql from t_report t start with  t.name like ? connect by prior parent_id = id";
                // The term is wrapped in % wildcards and passed as a bound argument, so "abc"
                // becomes "%abc%".
                object[] args = new object[] { "%" + str + "%" };
                ReportDataTable = DataRequest.Query(sql, args, true);
                ReportVariableDataTable = DataRequest.Query(reportvariablesql);

                ReportDataTable = DataRequest.Query(sql, args, true);
                DataView dataView = ReportDataTable.DefaultView;
                // Two matches under the same parent each bring that parent, so the rows are made
                // distinct over the four columns. Without this, the shared ancestor would appear
                // twice in the tree. For example, if "A1" and "A2" both match under "A", the query
                // returns "A" twice and ToTable keeps one.
                ReportDataTable = dataView.ToTable(true, "id", "parent_id", "name","report_sql");
                Data = LoadChildren();
            }
            else
            {
                Query();
            }
        }
        /// <summary>
        /// Reloads all reports and all variables with no filter and rebuilds Data. Save and Refresh
        /// both end here, so any unsaved nodes added by Create are dropped.
        /// </summary>
        public void Query()
        {
            string reportvariablesql = @"
                select t.id,
                       t.report_id,
                       t.display_index,
                       t.name,
                       t.variable,
                       t.input_type,
                       t.input_dictionary,
                       t.input_enum,
                       t.default_value,
                       t.is_display,
                       t.is_editable,
                       t.is_require,
                       t.memo
                  from t_report_variable t";
            ReportDataTable = DataRequest.Query("select t.id, t.parent_id, t.name, t.report_sql from t_report t");
            ReportVariableDataTable = DataRequest.Query(reportvariablesql);
            Data = LoadChildren();
        }
        /// <summary>
        /// Copies the selected node into the form fields and rebuilds Variables and the role fields
        /// for it. Save later sends these fields.
        /// </summary>
        public void Selected(TreeView tree)
        {
            SelectedItem = tree.SelectedItem as Node;

            if (SelectedItem == null)
            {
                // With no selection, the form is blanked, but Id keeps its previous value and the
                // role fields are left untouched.
                Name = "";
                ParentName = "";
                ParentId = null;
                SQL = "";
                Variables.Rows.Clear();
            }
            else
            {
                Id = SelectedItem.Id;
                Name = SelectedItem.Name;
                var p = SelectedItem.Parent;
                if (p != null)
                {
                    ParentId = p.Id;
                    ParentName = p.Name;
                }
                else
                {
                    // A top-level node gets ParentId 0, matching the root value that LoadChildren
                    // filters on, so a saved root stays a root after reload.
                    ParentId = 0;
                    ParentName = "";
                }

                SQL = SelectedItem.Sql as string;

                // Rows are cleared before the refill so that variables of the previously selected
                // report never mix in. An unsaved node, with a null Id, shows an empty list.
                Variables.Rows.Clear();
                if (Id != null)
                {
                    var filter = string.Format("REPORT_ID = '{0}'", Id);
                    // Sorting by the stored DISPLAY_INDEX fixes the row order that the fresh
                    // Counter numbers below preserve.
                    DataRow[] vars = ReportVariableDataTable.Select(filter, "DISPLAY_INDEX ASC");
                    foreach (var v in vars)
                    {
                        var row = Variables.NewRow();
                        row["REPORT_ID"] = Converter.Convert<int?>(v["REPORT_ID"]);
                        // The stored display_index is not copied. Rows get fresh increasing
                        // numbers in the stored order, which Select sorts by.
                        row["DISPLAY_INDEX"] = Counter++;
                        row["NAME"] = Converter.Convert<string>(v["NAME"]);
                        row["VARIABLE"] = Converter.Convert<string>(v["VARIABLE"]);
                        row["INPUT_TYPE"] = Converter.Convert<string>(v["INPUT_TYPE"]);
                        row["INPUT_DICTIONARY"] = Converter.Convert<string>(v["INPUT_DICTIONARY"]);
                        row["INPUT_ENUM"] = Converter.Convert<string>(v["INPUT_ENUM"]);
                        row["DEFAULT_VALUE"] = Converter.Convert<string>(v["DEFAULT_VALUE"]);
                        row["IS_DISPLAY"] = Converter.Convert<int?>(v["IS_DISPLAY"]);
                        row["IS_REQUIRE"] = Converter.Convert<int?>(v["IS_REQUIRE"]);
                        row["IS_EDITABLE"] = Converter.Convert<int?>(v["IS_EDITABLE"]);
                        row["MEMO"] = Converter.Convert<string>(v["MEMO"]);
                        Variables.Rows.Add(row);
                    }
                }

                string permSql = @"
                            select 
                                    r.name,
                                    r.id 
                                    from 
                                    t_report_role t 
                                    left join t_role r 
                                    on t.role_id=r.id 
                                    where t.report_id = ?";
                // Role rows are fetched from the database on every selection, not from a cache.
                // The query runs even for an unsaved node with a null Id.
                DataPerm = DataRequest.Query(permSql, new object[] { Id }, true);

                // Names and ids are joined with a leading comma that Substring(1) then drops. For
                // example, roles A (1) and B (2) build ",A,B" and ",1,2", which become "A,B" and
                // "1,2".
                if (DataPerm.Rows.Count > 0)
                {
                    string rol_id = "";
                    string rol_name = "";
                    foreach (DataRow r in DataPerm.Rows)
                    {
                        rol_name += "," + Converter.Convert<string>(r["NAME"]);
                        rol_id += "," + Converter.Convert<string>(r["ID"]);
                    }
                    RoleName = rol_name.Substring(1);
                    RoleId = rol_id.Substring(1);
                }
                else
                {
                    RoleName = string.Empty;
                    RoleId = string.Empty;
                }

            }
        }

        /// <summary>
        /// Posts the form and its variables, then reloads the tree with the saved report selected.
        /// A null Id means the report is new and goes to the add endpoint, and any other Id goes to
        /// the update endpoint.
        /// </summary>
        public void Save()
        {
            var variables = new List<Object>();
            int i = 0;
            foreach (DataRow row in Variables.Rows)
            {
                variables.Add(new
                {
                    Index = i++,
                    Id = Id,
                    Name = Converter.Convert<string>(row["NAME"]),
                    Variable = Converter.Convert<string>(row["VARIABLE"]),
                    InputType = Converter.Convert<string>(row["INPUT_TYPE"]),
                    InputDictionary = Converter.Convert<string>(row["INPUT_DICTIONARY"]),
                    InputEnum = Converter.Convert<string>(row["INPUT_ENUM"]),
                    DefaultValue = Converter.Convert<string>(row["DEFAULT_VALUE"]),
                    IsDisplay = Converter.Convert<int>(row["IS_DISPLAY"]),
                    IsEditable = Converter.Convert<int>(row["IS_EDITABLE"]),
                    IsRequire = Converter.Convert<int>(row["IS_REQUIRE"]),
                    Memo = Converter.Convert<string>(row["MEMO"])
                });
            }
            // Role ids travel as the comma-joined RoleId string built in Selected or taken from
            // the role dialog.
            var param = new
            {
                id = Id,
                parentId = ParentId,
                name = Name,
                sql = SQL,
                memo = "",
                roleId = RoleId,
                variables = variables
            };
            // The name check runs after the payload is built but before anything is sent, so an
            // empty name posts nothing.
            if (string.IsNullOrEmpty(param.name))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                return;
            }

            var json = JsonConvert.SerializeObject(param);
            if (!param.id.HasValue)
            {
                var ret = DataRequest.Post<int?>("/report/add", json, 300000);
                if (ret.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    // The add endpoint returns the new report's id. Storing it in TempId lets
                    // Query reselect the newly created node.
                    TempId = ret.Data;
                    Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + ret.Message);
                }
            }
            else
            {
                var ret = DataRequest.Post<int?>("/report/update", json, 300000);
                if (ret.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    // For an update, the id is already known, so the same node is reselected after
                    // the reload.
                    TempId = param.id;
                    Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + ret.Message);
                }
            }
        }

        /// <summary>
        /// Adds an unsaved placeholder node with a null Id to the tree only, and nothing is posted
        /// until Save. With no selection it becomes a root with ParentId 0. Otherwise it becomes a
        /// child of the selection.
        /// </summary>
        public void Create()
        {
            if (SelectedItem == null)
            {
                Data.Add(new Node() { Id = null, ParentId = 0, Name = Language.Get("Lang.NewItem"), Children = new ObservableCollection<Node>(), Parent = null, Sql = "" });
            }
            else
            {
                // Children are only added under a node that has an id. This keeps every new node's
                // ParentId a real database id.
                var parentId = SelectedItem.Id;
                if (parentId == null)
                    return;
                // The parent is expanded so the new child is visible. The new node is not
                // selected, so the user must select it before editing and saving.
                SelectedItem.IsExpanded = true;
                if (SelectedItem.Children != null)
                {
                    SelectedItem.Children.Add(new Node() { Id = null, ParentId = SelectedItem.Id, Name = Language.Get("Lang.NewItem"), Children = new ObservableCollection<Node>(), Parent = SelectedItem, Sql = "" });
                }
            }
        }
        /// <summary>
        /// An unsaved node, with a null Id, is removed from the tree without a server call. A saved
        /// node is deleted on the server first and removed from the tree only on success.
        /// </summary>
        public void Delete()
        {
            if (SelectedItem == null)
                return;
            if (SelectedItem.Id == null)
            {
                if (SelectedItem.Parent != null)
                {
                    SelectedItem.Parent.Children.Remove(SelectedItem);
                }
                else
                {
                    Data.Remove(SelectedItem);
                }
            }
            else
            {
                // A saved node with children is refused, so deletes proceed one leaf at a time
                // from the bottom up.
                if (SelectedItem.Children != null && SelectedItem.Children.Count > 0)
                {
                    MessageBox.Show(Language.Get("Lang.PleaseDeleteChildrenFirst"));
                    return;
                }
                // The id sent is the form's Id, copied by Selected, not SelectedItem.Id. The two
                // agree whenever Selected ran for the current item.
                var param = new
                {
                    id = Id
                };
                var json = JsonConvert.SerializeObject(param);
                var ret = DataRequest.Post<int?>("/report/delete", json, 300000);
                if (ret.Status == "success")
                {
                    // Removal goes through Parent.Children or the root collection, matching where
                    // Create and LoadChildren placed the node.
                    if (SelectedItem.Parent != null)
                    {
                        SelectedItem.Parent.Children.Remove(SelectedItem);
                    }
                    else
                    {
                        Data.Remove(SelectedItem);
                    }
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + ret.Message);
                }
            }
        }
        public void Modify()
        {
        }
        public void Refresh()
        {
            Query();
        }

        /// <summary>
        /// Opens the variable dialog and, on OK, appends a row built from the dialog's view model.
        /// The Loaded handler first sets the three flags to true, so a new variable starts
        /// displayed, editable and required.
        /// </summary>
        public void AddVariable()
        {
            ReportVariableWindow win = new ReportVariableWindow();
            win.Loaded += ReportVariableAddWindow_Loaded;
            if (win.ShowDialog() == true)
            {
                var variable = (win.DataContext as ReportVariableViewModel);
                var row = Variables.NewRow();
                // DataRow rejects a null assignment and requires DBNull.Value for missing values,
                // so every value passes through NullToDBNull.
                row["REPORT_ID"] = NullToDBNull(Id);
                // The next Counter value is always above every number issued so far, so the new
                // row sorts last in the move methods.
                row["DISPLAY_INDEX"] = Counter++;
                row["NAME"] = NullToDBNull(variable.Name);
                row["VARIABLE"] = NullToDBNull(variable.Variable);
                row["INPUT_TYPE"] = NullToDBNull(variable.InputType);
                row["INPUT_DICTIONARY"] = NullToDBNull(variable.InputDictionary);
                row["INPUT_ENUM"] = NullToDBNull(variable.InputEnum);
                row["DEFAULT_VALUE"] = NullToDBNull(variable.DefaultValue);
                row["IS_DISPLAY"] = NullToDBNull(variable.IsDisplay);
                row["IS_EDITABLE"] = NullToDBNull(variable.IsEditable);
                row["IS_REQUIRE"] = NullToDBNull(variable.IsRequire);
                row["MEMO"] = NullToDBNull(variable.Memo);

                Variables.Rows.Add(row);
            }
        }
        /// <summary>
        /// Writes the dialog's values back through the row view into the underlying row.
        /// DISPLAY_INDEX and REPORT_ID are left unchanged, so the row keeps its place.
        /// </summary>
        public void ModifyVariable()
        {
            if (SelectedReportVariable == null) return;

            ReportVariableWindow win = new ReportVariableWindow();
            win.Loaded += ReportVariableModifyWindow_Loaded;
            if (win.ShowDialog() == true)
            {
                var variable = (win.DataContext as ReportVariableViewModel);

                SelectedReportVariable["NAME"] = NullToDBNull(variable.Name);
                SelectedReportVariable["VARIABLE"] = NullToDBNull(variable.Variable);
                SelectedReportVariable["INPUT_TYPE"] = NullToDBNull(variable.InputType);
                SelectedReportVariable["INPUT_DICTIONARY"] = NullToDBNull(variable.InputDictionary);
                SelectedReportVariable["INPUT_ENUM"] = NullToDBNull(variable.InputEnum);
                SelectedReportVariable["DEFAULT_VALUE"] = NullToDBNull(variable.DefaultValue);
                SelectedReportVariable["IS_DISPLAY"] = NullToDBNull(variable.IsDisplay);
                SelectedReportVariable["IS_EDITABLE"] = NullToDBNull(variable.IsEditable);
                SelectedReportVariable["IS_REQUIRE"] = NullToDBNull(variable.IsRequire);
                SelectedReportVariable["MEMO"] = NullToDBNull(variable.Memo);
            }
        }
        private void ReportVariableAddWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ReportVariableWindow win = sender as ReportVariableWindow;
            ReportVariableViewModel vm = win.DataContext as ReportVariableViewModel;
            vm.IsDisplay = true;
            vm.IsEditable = true;
            vm.IsRequire = true;
        }
        /// <summary>
        /// Fills the dialog from the selected row before it shows. The integer flag columns are
        /// converted to the dialog's bool properties.
        /// </summary>
        private void ReportVariableModifyWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ReportVariableWindow win = sender as ReportVariableWindow;
            ReportVariableViewModel vm = win.DataContext as ReportVariableViewModel;

            vm.Name = Converter.Convert<string>(SelectedReportVariable["NAME"]);
            vm.Variable = Converter.Convert<string>(SelectedReportVariable["VARIABLE"]);
            vm.InputType = Converter.Convert<string>(SelectedReportVariable["INPUT_TYPE"]);
            vm.InputDictionary = Converter.Convert<string>(SelectedReportVariable["INPUT_DICTIONARY"]);
            vm.InputEnum = Converter.Convert<string>(SelectedReportVariable["INPUT_ENUM"]);
            vm.DefaultValue = Converter.Convert<string>(SelectedReportVariable["DEFAULT_VALUE"]);
            vm.IsDisplay = Converter.Convert<bool>(SelectedReportVariable["IS_DISPLAY"]);
            vm.IsEditable = Converter.Convert<bool>(SelectedReportVariable["IS_EDITABLE"]);
            vm.IsRequire = Converter.Convert<bool>(SelectedReportVariable["IS_REQUIRE"]);
            vm.Memo = Converter.Convert<string>(SelectedReportVariable["MEMO"]);
        }
        /// <summary>
        /// Removing a row leaves a gap in the DISPLAY_INDEX numbers. That is harmless because only
        /// their order is compared.
        /// </summary>
        public void DeleteVariable()
        {
            if (SelectedReportVariable == null) return;

            Variables.Rows.Remove(SelectedReportVariable.Row);
        }
        /// <summary>
        /// Swaps DISPLAY_INDEX with the row above, then rebuilds Variables sorted by that column.
        /// For example, rows numbered 5, 6, 7 with the third selected become 5, 7, 6, and the sort
        /// moves the selected row to second place.
        /// </summary>
        public void MoveUp()
        {
            if (SelectedReportVariable == null) return;
            // After an earlier move replaced Variables, a selection still pointing into the old
            // table gives -1 here. The index > 0 check then skips the swap.
            int index = Variables.Rows.IndexOf(SelectedReportVariable.Row);
            if (index > 0)
            {
                var seq1 = Variables.Rows[index - 1]["DISPLAY_INDEX"] as int?;
                var seq2 = Variables.Rows[index]["DISPLAY_INDEX"] as int?;
                Variables.Rows[index]["DISPLAY_INDEX"] = seq1;
                Variables.Rows[index - 1]["DISPLAY_INDEX"] = seq2;
            }
            // Sorting the view alone does not reorder Rows, and Save, IndexOf and the neighbour
            // lookups all use Rows order. Copying the sorted view into a new table makes the
            // physical order match, and assigning it raises the change notice that rebinds the
            // grid.
            Variables.DefaultView.Sort = "DISPLAY_INDEX ASC";
            Variables = Variables.DefaultView.ToTable();
        }
        /// <summary>
        /// Mirror of MoveUp that swaps with the row below. The bounds check skips the swap for the
        /// last row and for a selection not found in the current table.
        /// </summary>
        public void MoveDown()
        {
            if (SelectedReportVariable == null) return;
            int index = Variables.Rows.IndexOf(SelectedReportVariable.Row);
            if (index >= 0 && index < Variables.Rows.Count - 1)
            {
                var seq1 = Variables.Rows[index]["DISPLAY_INDEX"] as int?;
                var seq2 = Variables.Rows[index + 1]["DISPLAY_INDEX"] as int?;
                Variables.Rows[index]["DISPLAY_INDEX"] = seq2;
                Variables.Rows[index + 1]["DISPLAY_INDEX"] = seq1;
            }
            Variables.DefaultView.Sort = "DISPLAY_INDEX ASC";
            Variables = Variables.DefaultView.ToTable();
        }
        public void Export()
        {
        }

        /// <summary>
        /// Maps null to DBNull.Value and passes any other value through, for assigning into DataRow
        /// columns.
        /// </summary>
        private object NullToDBNull(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            else
            {
                return value;
            }
        }
    }
}

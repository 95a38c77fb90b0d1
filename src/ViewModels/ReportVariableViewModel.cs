/*
 * Backs a dialog that edits one report variable definition, with fields matching the
 * t_report_variable columns that ReportRunViewModel reads. The constructor loads the list of
 * report dictionaries for a picker. Setting InputType refreshes the type-dependent flags and
 * clears the enum list or dictionary name the new type does not use. Save writes nothing to the
 * database: it checks that name, variable and input type are filled, then closes the window with a
 * true DialogResult.
 */
using DataAccess;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Report.Data;
using System;
using System.Data;
using System.Windows;

namespace Report.ViewModels
{
    public class ReportVariableViewModel : NotificationObject
    {
        private int? _id;
        private string _name;
        private string _variable;
        private string _inputType;
        private DataTable _dictionaries;
        private string _defaultValue;
        private string _inputDictionary;
        private string _inputEnum;
        private bool _isDisplay;
        private bool _isEditable;
        private bool _isRequire;
        private string _memo;

        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }
        public DelegateCommand QueryCommand { get; private set; }

        public ReportVariableViewModel()
        {
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(Cancel);
            QueryCommand = new DelegateCommand(Query);
            Query();
        }

        public int? Id { get => _id; set { _id = value; RaisePropertyChanged("Id"); } }
        public string Name { get => _name; set { _name = value; RaisePropertyChanged("Name"); } }
        public string Variable { get => _variable; set { _variable = value; RaisePropertyChanged("Variable"); } }
        /// <summary>
        /// The flags are evaluated after the new value is stored. Switching to Text clears both
        /// InputEnum and InputDictionary, while Dictionary and MultipleChoice keep InputDictionary.
        /// </summary>
        public string InputType { get => _inputType; set { _inputType = value; RaisePropertyChanged("InputType"); RaisePropertyChanged("IsDictionary"); RaisePropertyChanged("IsEnum"); RaisePropertyChanged("MultipleChoice"); if (!IsEnum) { InputEnum = null; } if (!IsDictionary) { InputDictionary = null; } } }
        public DataTable Dictionaries { get => _dictionaries; set { _dictionaries = value; RaisePropertyChanged("Dictionaries"); } }
        public string DefaultValue { get => _defaultValue; set { _defaultValue = value; RaisePropertyChanged("DefaultValue"); } }
        public string InputDictionary { get => _inputDictionary; set { _inputDictionary = value; RaisePropertyChanged("InputDictionary"); } }
        public string InputEnum { get => _inputEnum; set { _inputEnum = value; RaisePropertyChanged("InputEnum"); } }
        public bool IsDisplay { get => _isDisplay; set { _isDisplay = value; RaisePropertyChanged("IsDisplay"); } }
        public bool IsEditable { get => _isEditable; set { _isEditable = value; RaisePropertyChanged("IsEditable"); } }
        public bool IsRequire { get => _isRequire; set { _isRequire = value; RaisePropertyChanged("IsRequire"); } }
        public string Memo { get => _memo; set { _memo = value; RaisePropertyChanged("Memo"); } }

        /// <summary>
        /// MultipleChoice counts as a dictionary type because it also draws its options from a
        /// dictionary query.
        /// </summary>
        public bool IsDictionary { get => InputType != null && (InputType.Equals("Dictionary") || InputType.Equals("MultipleChoice")); }
        public bool IsEnum { get => InputType != null && InputType.Equals("Enum"); }

        /// <summary>
        /// The checks run in order, and only the first missing field is reported; the window stays
        /// open until all three fields are set.
        /// </summary>
        public void Save(Window window)
        {
            if (string.IsNullOrEmpty(Name))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
            }
            else if (string.IsNullOrEmpty(Variable))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.VariableName"));
            }
            else if (string.IsNullOrEmpty(InputType))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.InputDataType"));
            }
            else
                window.DialogResult = true;
        }

        public void Cancel(Window window)
        {
            window.DialogResult = false;
        }

        public void Query()
        {
            // Only id and name are loaded; variables refer to a dictionary by name, and
            // ReportRunViewModel joins on that name.
            string SQL = @"select t.id,t.name from t_report_dictionary t";
            Dictionaries = DataRequest.Query(SQL);
        }
    }
}

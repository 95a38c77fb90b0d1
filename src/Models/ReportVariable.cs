/*
 * Describes one report parameter: its display Name, the Variable it fills, its InputType with the
 * choice data that type needs, a default value, and display, edit and required flags. The
 * definition properties are plain and raise no notices. The per-type value properties raise change
 * notices, so bound inputs see updates. ReportTemplateSelector picks each parameter's input
 * template by its InputType string.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;

namespace Report.Models
{
    public class ReportVariable : NotificationObject
    {
        /// <summary>
		/// 参数名称
		/// </summary>
		private string _name;
        /// <summary>
        /// 参数变量
        /// </summary>
        private string _variable;
        /// <summary>
        /// 输入类型
        /// </summary>
        private string _inputType;
        /// <summary>
        /// 输入的字典
        /// </summary>
        private Dictionary<string, string> _inputDictionary;
        /// <summary>
        /// 数据
        /// </summary>
        private DataTable _inputDataTable;
        /// <summary>
        /// 输入的枚举
        /// </summary>
        private string[] _inputEnum;
        /// <summary>
        /// 默认值
        /// </summary>
        private string _defaultValue;
        /// <summary>
        /// 是否显示
        /// </summary>
        private bool _isDisplay;
        /// <summary>
        /// 是否可以编辑
        /// </summary>
        private bool _isEditable;
        /// <summary>
        /// 是否必填
        /// </summary>
        private bool _isRequire;

        /// <summary>
        /// Each input kind has its own value slot, and nothing here clears the others, so changing
        /// InputType leaves earlier values in place.
        /// </summary>
        private string _dictionaryValue;
        private string _enumValue;
        private DateTime? _dateTimeValue;
        private string _inValue;
        private decimal? _numberValue;
        private string _textValue;
        /// <summary>
        /// The definition setters below raise no notice, so they should be filled before the object
        /// is bound, or the view will not pick up changes.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public string Variable
        {
            get
            {
                return this._variable;
            }
            set
            {
                this._variable = value;
            }
        }

        /// <summary>
        /// ReportTemplateSelector uses this string as a resource key, so it must match a
        /// DataTemplate key the host can find. For example, "Date" selects the template keyed Date.
        /// </summary>
        public string InputType
        {
            get
            {
                return this._inputType;
            }
            set
            {
                this._inputType = value;
            }
        }
        
        /// <summary>
        /// The reference is stored as given, so later changes to the same dictionary show through
        /// this property.
        /// </summary>
        public Dictionary<string, string> InputDictionary
        {
            get
            {
                return this._inputDictionary;
            }
            set
            {
                this._inputDictionary = value;
            }
        }

        /// <summary>
        /// Stored by reference like InputDictionary, and it raises no notice when replaced.
        /// </summary>
        public DataTable InputDataTable
        {
            get
            {
                return this._inputDataTable;
            }
            set
            {
                this._inputDataTable = value;
            }
        }
        
        /// <summary>
        /// Stored by reference. Replacing the array raises no notice, but the value slots below do.
        /// </summary>
        public string[] InputEnum
        {
            get
            {
                return this._inputEnum;
            }
            set
            {
                this._inputEnum = value;
            }
        }
        
        /// <summary>
        /// Kept as text whatever the InputType. Nothing here converts it into one of the typed
        /// value slots.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return this._defaultValue;
            }
            set
            {
                this._defaultValue = value;
            }
        }
        
        public bool IsDisplay
        {
            get
            {
                return this._isDisplay;
            }
            set
            {
                this._isDisplay = value;
            }
        }
        
        public bool IsEditable
        {
            get
            {
                return this._isEditable;
            }
            set
            {
                this._isEditable = value;
            }
        }
        
        public bool IsRequire
        {
            get
            {
                return this._isRequire;
            }
            set
            {
                this._isRequire = value;
            }
        }


        /// <summary>
        /// Raises its notice on every set, including when the value is unchanged.
        /// </summary>
        public string DictionaryValue
        {
            get
            {
                return _dictionaryValue;
            }
            set
            {
                _dictionaryValue = value;
                this.RaisePropertyChanged("DictionaryValue");
            }
        }

        /// <summary>
        /// Comma-joined codes picked for a MultipleChoice variable; DictionaryValue shows their names.
        /// </summary>
        public string ExpressCode { get; set; }

        public string EnumValue
        {
            get
            {
                return _enumValue;
            }
            set
            {
                _enumValue = value;
                this.RaisePropertyChanged("EnumValue");
            }
        }

        /// <summary>
        /// Nullable so that "no date" can be held as null instead of a placeholder date.
        /// </summary>
        public DateTime? DateTimeValue
        {
            get
            {
                return _dateTimeValue;
            }
            set
            {
                // Null, and any value whose date part equals DateTime.MinValue's date (at any time
                // of day), are both stored as null. Every other value is stored unchanged.
                if (value == null || (value.Value.Year == 1 && value.Value.Month == 1 && value.Value.Day == 1))
                {
                    this._dateTimeValue = null;
                }
                else
                {
                    this._dateTimeValue = value;
                }


                // Raised after either branch, so a value turned into null still refreshes the
                // view.
                this.RaisePropertyChanged("DateTimeValue");
            }
        }

        public string InValue
        {
            get
            {
                return _inValue;
            }
            set
            {
                _inValue = value;
                this.RaisePropertyChanged("InValue");
            }
        }

        /// <summary>
        /// decimal? so an empty number input is held as null, not 0.
        /// </summary>
        public decimal? NumberValue
        {
            get
            {
                return _numberValue;
            }
            set
            {
                _numberValue = value;
                this.RaisePropertyChanged("NumberValue");
            }
        }

        public string TextValue
        {
            get
            {
                return _textValue;
            }
            set
            {
                _textValue = value;
                this.RaisePropertyChanged("TextValue");
            }
        }
    }
}

/*
 * Holds one organization record for binding: id, name, alias, type, contact details, audit users
 * and dates, status and memo. Every setter stores the value and then raises a change notice named
 * after the property, even when the value is unchanged. Organization fills these from a DataTable
 * row, and a model with only Name set serves as its "None" entry.
 */
using Common.Models;
using System;

namespace Report.Models
{
    /// <summary>
    /// 机构模型
    /// </summary>
    public class OrganizationModel : Selectable
    {
        /// <summary>
        /// ID
        /// </summary>
        private int? _id;

        /// <summary>
        /// 机构名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 别名或机构代码
        /// </summary>
        private string _alias;

        /// <summary>
        /// 所属分类
        /// </summary>
        private short? _type;

        /// <summary>
        /// 地址
        /// </summary>
        private string _address;

        /// <summary>
        /// 联系人
        /// </summary>
        private string _contact;

        /// <summary>
        /// 联系电话
        /// </summary>
        private string _phone;

        /// <summary>
        /// 创建人
        /// </summary>
        private string _createUser;

        /// <summary>
        /// 创建日期
        /// </summary>
        private DateTime? _createDate;

        /// <summary>
        /// 修改人
        /// </summary>
        private string _modifyUser;

        /// <summary>
        /// 修改日期
        /// </summary>
        private DateTime? _modifyDate;

        /// <summary>
        /// 0: 停用, 1：正常
        /// </summary>
        private short? _status;

        /// <summary>
        /// 备注
        /// </summary>
        private string _memo;

        /// <summary>
        /// ID
        /// </summary>
        public int? Id
        {
            // Null for the None entry, which sets only Name, and for any model built before it is
            // saved.
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                // The notice string must match the property name exactly, or bound controls will
                // not refresh. This holds for every setter here.
                this.RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                // Name is the only property the None entry sets, so a list of these can be shown
                // by Name alone.
                _name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// 别名或机构代码
        /// </summary>
        public string Alias
        {
            get
            {
                return _alias;
            }

            set
            {
                _alias = value;
                this.RaisePropertyChanged("Alias");
            }
        }

        /// <summary>
        /// 所属分类
        /// </summary>
        public short? Type
        {
            // Organization converts TYPE to short, so a loaded model always has a Type. Only
            // models built by hand, such as the None entry, leave it null.
            get
            {
                return _type;
            }

            set
            {
                // Assigning the same value still raises the notice, since nothing compares old and
                // new.
                _type = value;
                this.RaisePropertyChanged("Type");
            }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                _address = value;
                this.RaisePropertyChanged("Address");
            }
        }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Contact
        {
            get
            {
                return _contact;
            }

            set
            {
                _contact = value;
                this.RaisePropertyChanged("Contact");
            }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Phone
        {
            get
            {
                return _phone;
            }

            set
            {
                _phone = value;
                this.RaisePropertyChanged("Phone");
            }
        }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser
        {
            get
            {
                return _createUser;
            }

            set
            {
                _createUser = value;
                this.RaisePropertyChanged("CreateUser");
            }
        }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate
        {
            // Nullable, so a row with no creation date can still be held. Organization converts
            // CREATE_DATE to DateTime? for it.
            get
            {
                return _createDate;
            }

            set
            {
                _createDate = value;
                this.RaisePropertyChanged("CreateDate");
            }
        }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyUser
        {
            get
            {
                return _modifyUser;
            }

            set
            {
                _modifyUser = value;
                this.RaisePropertyChanged("ModifyUser");
            }
        }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate
        {
            // Nullable for the same reason as CreateDate. Organization fills it from MODIFY_DATE.
            get
            {
                return _modifyDate;
            }

            set
            {
                _modifyDate = value;
                this.RaisePropertyChanged("ModifyDate");
            }
        }

        /// <summary>
        /// 0: 停用, 1：正常
        /// </summary>
        public short? Status
        {
            // As with Type, a loaded model always has a Status because Organization converts
            // STATUS to short. The Status list offers the same 0 and 1 codes.
            get
            {
                return _status;
            }

            set
            {
                _status = value;
                this.RaisePropertyChanged("Status");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get
            {
                return _memo;
            }

            set
            {
                // Memo may be null. Organization passes MEMO through Converter.Convert<string>
                // unchanged in meaning.
                _memo = value;
                this.RaisePropertyChanged("Memo");
            }
        }
    }
}

/*
 * Describes one report grid column: its data Path, Header, display position, rendered width and
 * two selection flags. Path, both flags and ActualWidth raise change notices for binding, while
 * Header and DisplayIndex do not. Columns sort by DisplayIndex through CompareTo.
 */
using System;

namespace Report.Models
{
    /// <summary>
    /// 列
    /// </summary>
    [Serializable]
    public class Column : Common.Models.Selectable, IComparable
    {
        private string _path;
        public string Path
        {
            get
            {
                return this._path;
            }
            set
            {
                this._path = value;
                this.RaisePropertyChanged("Path");
            }
        }
        public string Header { get; set; }

        /// <summary>
        /// The two flags are independent of each other, and each has its own property and change
        /// notice.
        /// </summary>
        private bool _isSelected1 = false;
        private bool _isSelected2 = false;
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Orders by DisplayIndex only, so a sort puts lower indexes first. For indexes 2 and 5 it
        /// returns -1, and equal indexes give 0. obj must be a Column, since its DisplayIndex is
        /// read through an as cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (this == null && obj == null)
            {
                return 0;
            }

            if (this.DisplayIndex < (obj as Column).DisplayIndex)
            {
                return -1;
            }
            else if (this.DisplayIndex > (obj as Column).DisplayIndex)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        public bool IsSelected1
        {
            get { return _isSelected1; }
            set
            {
                _isSelected1 = value;
                this.RaisePropertyChanged("IsSelected1");
            }
        }
        public bool IsSelected2
        {
            get { return _isSelected2; }
            set
            {
                _isSelected2 = value;
                this.RaisePropertyChanged("IsSelected2");
            }
        }

        private double _actualWidth;
        public double ActualWidth
        {
            get
            {
                return _actualWidth;
            }
            set
            {
                _actualWidth = value;
                this.RaisePropertyChanged("ActualWidth");
            }
        }
    }
}

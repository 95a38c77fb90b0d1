/*
 * A tree node for one report. Id and ParentId link it to its parent row, Parent and Children hold
 * the built tree, and Sql carries the report's query as an untyped object.
 */
using Common.Models;
using System.Collections.ObjectModel;

namespace Report.ViewModels
{
    /// <summary>
    /// A report in the tree, with its SQL.
    /// </summary>
    public class Node : Selectable
    {
        private bool _isExpanded;

        public int? Id { get; set; }

        public int? ParentId { get; set; }

        public string Name { get; set; }

        public Node Parent { get; set; }

        public ObservableCollection<Node> Children { get; set; }

        public object Sql { get; set; }

        public bool IsExpanded
        {
            get
            {
                return this._isExpanded;
            }
            set
            {
                // Only IsExpanded raises a change notice, through the inherited
                // RaisePropertyChanged, so a bound tree follows expansion set from code; the plain
                // properties do not refresh bindings when changed.
                this._isExpanded = value;
                this.RaisePropertyChanged("IsExpanded");
            }
        }
    }
}

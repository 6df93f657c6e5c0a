/*
 * Event data for a removed column: the column itself and the position it held just before
 * RemoveColumn took it out.
 */
namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class PropertyDeletedEventArgs : PropertyEventArgs
    {
        private int oldIndex;
        public int OldIndex
        {
            get { return this.oldIndex; }
        }
        
        public PropertyDeletedEventArgs(Property property, int oldIndex)
            : base(property)
        {
            this.oldIndex = oldIndex;
        }
    }
}

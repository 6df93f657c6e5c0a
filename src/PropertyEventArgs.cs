/*
 * Event data naming the column that a column-level notification concerns, such as an added or
 * renamed column.
 */
using System;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class PropertyEventArgs : EventArgs
    {
        private Property property;

        public PropertyEventArgs(Property property)
        {
            this.property = property;
        }

        public Property Property
        {
            get { return property; }
        }
    }
}

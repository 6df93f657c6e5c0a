/*
 * Event arguments that carry the screen document row an event concerns; the deleted variant also
 * records where that row used to be.
 */
using System;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class ScreenDocumentRowEventArgs : EventArgs
    {

        private ScreenDocumentRow screenDocRow;

        public ScreenDocumentRowEventArgs(ScreenDocumentRow screenDocRow)
        {
            this.screenDocRow = screenDocRow;
        }

        public ScreenDocumentRow ScreenDocRow { get { return screenDocRow; } }
    }

    public class ScreenDocumentRowDeletedEventArgs : ScreenDocumentRowEventArgs
    {
        /// <summary>
        /// The row's position before deletion, since after removal its own Index no longer gives
        /// it.
        /// </summary>
        private int oldIndex;

        public int OldIndex { get { return oldIndex; } }

        public ScreenDocumentRowDeletedEventArgs(ScreenDocumentRow row, int oldIndex) : base(row)
        {
            this.oldIndex = oldIndex;
        }
    }
}

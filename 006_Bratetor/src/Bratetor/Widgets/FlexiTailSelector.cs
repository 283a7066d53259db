/*
 * An ImageComboBox that gives each instance a sequential id and keeps a static count of live
 * instances. Both constructors take the next id and raise the count, and disposal (or the
 * finalizer, for an instance never disposed) lowers the count.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;


namespace Bratetor.Widgets
{
    public class FlexiTailSelector : ImageComboBox
    {
        #region Public Static Fields

        /// <summary>
        /// Ids start at 0, rise by one with each construction by either constructor, and are never
        /// reused.
        /// </summary>
        public readonly int InstanceID;     // Used for serialisation 

        #endregion
        #region Private Static Fields

        private static int NextInstanceID = 0;
        /// <summary>
        /// The count falls when an instance is disposed, or finalized without being disposed.
        /// </summary>
        private static long ClassInstanceCount = 0;         // count how many instances there are

        #endregion

        #region Accessors/Mutators

        public static long InstanceCount
        {
            get { return ClassInstanceCount; }
        }

        #endregion

        public FlexiTailSelector()
            : base()
        {
            // Used for serialisation:
            InstanceID = NextInstanceID++;

            // Store the instance count
            Interlocked.Increment(ref ClassInstanceCount);
        }

        ~FlexiTailSelector()
        {
            Interlocked.Decrement(ref ClassInstanceCount);
        }

        // Dispose suppresses the finalizer, so a disposed instance is counted off here.
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
                Interlocked.Decrement(ref ClassInstanceCount);
            base.Dispose(disposing);
        }

        #region Container Support Stuff

        private System.ComponentModel.IContainer components = null;

        public FlexiTailSelector(IContainer container)
            : base() 
        {
            container.Add(this);
            // Used for serialisation:
            InstanceID = NextInstanceID++;

            // Store the instance count
            Interlocked.Increment(ref ClassInstanceCount);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}

/*
 * An ImageComboBox that gives each instance a sequential id and keeps a static count of live
 * instances. Both constructors take the next id and raise the count, and the finalizer lowers the
 * count.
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
        /// The count falls only when the garbage collector finalizes an instance, not when it is
        /// disposed, so it can include controls that are already disposed.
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

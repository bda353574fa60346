/*
 * Pairs a display string with a GPU index and a checked flag as one entry of a checkable list. The
 * values are set together by the three-argument constructor or one at a time through the
 * properties.
 */
namespace SystemMonitorII
{
    public class MyCheckedGPUListItem
    {
        private string content;

        private int gpuIndex;

        private bool isChecked;

        public int GpuIndex
        {
            get
            {
                return this.gpuIndex;
            }
            set
            {
                this.gpuIndex = value;
            }
        }

        public string Content
        {
            get
            {
                return this.content;
            }
            set
            {
                this.content = value;
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.isChecked = value;
            }
        }

        /// <summary>
        /// Leaves Content null, GpuIndex 0 and IsChecked false.
        /// </summary>
        public MyCheckedGPUListItem()
        {
        }

        /// <summary>
        /// The parameters share names with the properties but are written straight to the fields,
        /// so Text becomes Content and GpuIndex is stored without a range check.
        /// </summary>
        public MyCheckedGPUListItem(string Text, int GpuIndex, bool IsChecked)
        {
            this.content = Text;
            this.isChecked = IsChecked;
            this.gpuIndex = GpuIndex;
        }
    }
}

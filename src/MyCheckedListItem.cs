/*
 * Pairs a display string with a checked flag, like the GPU entry but without an index. Values come
 * from the two-argument constructor or from the property setters.
 */
namespace SystemMonitorII
{
    public class MyCheckedListItem
    {
        private string content;

        private bool isChecked;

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
        /// With this constructor Content starts null and IsChecked starts false.
        /// </summary>
        public MyCheckedListItem()
        {
        }

        public MyCheckedListItem(string Text, bool IsChecked)
        {
            this.content = Text;
            this.isChecked = IsChecked;
        }
    }
}

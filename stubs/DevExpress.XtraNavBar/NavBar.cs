// Stand-in for DevExpress.XtraNavBar (a paid control suite): a plain container with captioned groups,
// each group hosting one control. Only the members the program uses.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    /// <summary>The navigation bar: its groups are stacked from the top.</summary>
    public class NavBarControl : Panel
    {
        public NavBarControl()
        {
            AutoScroll = true;
        }

        /// <summary>Adds a group below the ones already there.</summary>
        public void AddGroup(NavBarGroup group)
        {
            group.Dock = DockStyle.Top;
            Controls.Add(group);
            Controls.SetChildIndex(group, 0);
        }
    }

    /// <summary>A group: a caption over the control it hosts.</summary>
    public class NavBarGroup : Panel
    {
        private readonly Label caption = new Label();

        public NavBarGroup(string captionText)
        {
            caption.Text = captionText;
            caption.Dock = DockStyle.Top;
            caption.BackColor = SystemColors.ControlDark;
            caption.Height = 22;
            Controls.Add(caption);
            Height = caption.Height + 100;
        }

        public string Caption
        {
            get { return caption.Text; }
            set { caption.Text = value; }
        }

        /// <summary>The control shown under the caption.</summary>
        public Control ControlContainer
        {
            set
            {
                value.Dock = DockStyle.Fill;
                Controls.Add(value);
                Controls.SetChildIndex(value, 0);
            }
        }

        /// <summary>Height of the area under the caption.</summary>
        public int GroupClientHeight
        {
            get { return Height - caption.Height; }
            set { Height = caption.Height + value; }
        }
    }
}

// Stand-in for the CG.Animation control of the original program: a control that shows the animation
// (an animated image file) named by FileName.
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CG.Animation
{
    public class CGAnimation : PictureBox
    {
        private string m_FileName;

        public bool AutoPlay { get; set; }

        public string FileName
        {
            get { return m_FileName; }
            set
            {
                m_FileName = value;
                Image = value != null && File.Exists(value) ? Image.FromFile(value) : null;
            }
        }
    }
}

using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eSW7.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void MainWindowLoadsItsImagesAndIcon()
        {
            using (Form1 form = new Form1())
            {
                Assert.NotNull(form.BackgroundImage);
                Assert.Equal(4, form.Controls.OfType<Button>().Count(b => b.BackgroundImage != null));
                Assert.NotNull(form.Controls.OfType<PictureBox>().Single().BackgroundImage);
                Assert.NotNull(Properties.Resources.Button_A);
                Assert.IsType<Icon>(new ComponentResourceManager(typeof(Form1)).GetObject("$this.Icon"));
            }
        }
    }
}

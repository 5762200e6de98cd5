using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ADFolder.Tests
{
    /// <summary>参照プログラムの画面 (V1 から V6)</summary>
    public class ViewerTests
    {
        internal static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void V1_StartLoadsFolderTreeWithShares()
        {
            TestData.Seed();
            using (FormMainForm form = new FormMainForm())
            {
                form.Show();
                Application.DoEvents();
                TreeView tree = Field<TreeView>(form, "treeFolderTree");
                Assert.Equal(2, tree.Nodes.Count);
                Assert.Equal(@"\\SRV\data", tree.Nodes[0].Name);
                Assert.Equal(@"\\SRV\public", tree.Nodes[1].Name);
                Assert.Contains("試用中！", form.Text);
                Assert.True(Field<LinkLabel>(form, "linkFolder").Visible);
                form.Close();
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tender.Tests
{
    public class FormTests
    {
        const BindingFlags NonPublic = BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly string ExeDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        static readonly string 投标报价清单 = ExeDirectory + "/data/投标报价清单.xml";
        static readonly string 工程量清单 = ExeDirectory + "/data/工程量清单.xml";
        const string 投标树 = "封面 总说明 汇总(1号楼^单项工程汇总表(1号楼土建^单位工程汇总表(分部分项工程量清单计价表) 1号楼安装^单位工程汇总表(分部分项工程量清单计价表)) 2号楼^单项工程汇总表(2号楼土建^单位工程汇总表(分部分项工程量清单计价表)))";
        const string 工程量树 = "封面 总说明 汇总(仓库^单项工程(仓库土建^单位工程(分部分项工程量清单) 仓库安装^单位工程(分部分项工程量清单)))";

        static object Get(object owner, string name)
        {
            Type type = owner.GetType();
            while (type.GetField(name, NonPublic) == null)
            {
                type = type.BaseType;
            }
            return type.GetField(name, NonPublic).GetValue(owner);
        }

        static object Call(Form1 form, string name, params object[] args)
        {
            return typeof(Form1).GetMethod(name, NonPublic).Invoke(form, args);
        }

        /// <summary>
        /// 如 Program 一样建立窗体；测试宿主的 StartupPath 不是 exe 所在目录，故指回测试输出目录
        /// </summary>
        static Form1 Start()
        {
            Form1 form = new Form1();
            typeof(Form1).GetField("CurrentEXEDirectory", NonPublic).SetValue(form, ExeDirectory);
            return form;
        }

        static ToolStripItem Menu(Form1 form, string text)
        {
            return form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        static TreeView Tree(Form1 form)
        {
            return (TreeView)Get(form, "treeView_SeeStructure");
        }

        static string Show(TreeNodeCollection nodes)
        {
            return string.Join(" ", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Show(n.Nodes) + ")" : "")));
        }

        /// <summary>
        /// 依次回答将出现的模态对话框：文件对话框填入给定的路径，消息框按下给定的按钮；返回各消息框的文字
        /// </summary>
        static List<string> Answer(params object[] answers)
        {
            List<string> said = new List<string>();
            Queue<object> queue = new Queue<object>(answers);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                {
                    return;
                }
                object answer = queue.Dequeue();
                if (queue.Count == 0)
                {
                    timer.Stop();
                }
                FieldInfo owner = dialog.GetType().GetField("owner", NonPublic);
                if (owner != null)
                {
                    object fileDialog = owner.GetValue(dialog);
                    ((ComboBox)Get(fileDialog, "fileNameComboBox")).Text = (string)answer;
                    ((Button)Get(fileDialog, "openSaveButton")).PerformClick();
                }
                else
                {
                    said.Add((string)Get(dialog, "msgbox_text"));
                    dialog.DialogResult = (DialogResult)answer;
                }
            };
            timer.Start();
            return said;
        }

        /// <summary>
        /// 文件 > 载入，在文件对话框里选中 file，再依次回答其后的消息框
        /// </summary>
        static List<string> Load(Form1 form, string file, params DialogResult[] then)
        {
            List<string> said = Answer(new object[] { file }.Concat(then.Cast<object>()).ToArray());
            ((ToolStripMenuItem)Menu(form, "文件")).DropDownItems[0].PerformClick();
            return said;
        }

        /// <summary>
        /// 手工做一个商务标文件：Swb.xml 与 Fm.html 放在压缩文件的根下
        /// </summary>
        static string MakeBidFile(string list, string extension)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder + "/content");
            File.Copy(list, folder + "/content/Swb.xml");
            File.WriteAllText(folder + "/content/Fm.html", "<html><body>已签章</body></html>");
            string bidFile = folder + "/标书" + extension;
            ZipFile.CreateFromDirectory(folder + "/content", bidFile);
            return bidFile;
        }

        /// <summary>
        /// 如鼠标点击般选中节点（程序取消非点击的选中）
        /// </summary>
        static void Click(Form1 form, params int[] path)
        {
            TreeNodeCollection nodes = Tree(form).Nodes;
            TreeNode node = null;
            foreach (int i in path)
            {
                node = nodes[i];
                nodes = node.Nodes;
            }
            form.Show();
            node.EnsureVisible();
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + node.Bounds.Width / 2, node.Bounds.Y + node.Bounds.Height / 2, 0);
            typeof(Control).GetMethod("OnMouseDown", NonPublic).Invoke(Tree(form), new object[] { click });
            typeof(Control).GetMethod("OnMouseUp", NonPublic).Invoke(Tree(form), new object[] { click });
            Assert.Same(node, Tree(form).SelectedNode);
        }

        [Fact]
        public void 启动时有文件和版本信息菜单且保存项隐藏()
        {
            Form1 form = Start();

            ToolStripMenuItem file = (ToolStripMenuItem)form.MainMenuStrip.Items[0];
            Assert.Equal("文件", file.Text);
            Assert.Equal(new[] { "载入", "退出" }, file.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal(new[] { "文件", "存为商务标文件", "版本信息" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.False(Menu(form, "存为商务标文件").Available);
        }

        [Theory]
        [InlineData("投标报价清单.xml", 投标树)]
        [InlineData("工程量清单.xml", 工程量树)]
        public void 载入清单显示其结构树和保存项(string list, string tree)
        {
            Form1 form = Start();

            Load(form, ExeDirectory + "/data/" + list);

            Assert.Equal(tree, Show(Tree(form).Nodes));
            Assert.True(Menu(form, "存为商务标文件").Available);
        }

        [Theory]
        [InlineData("投标报价清单.xml", new[] { 2, 0, 1, 0 }, "配管", "平整场地")]
        [InlineData("投标报价清单.xml", new[] { 2, 1 }, "2号楼土建", "1号楼土建")]
        [InlineData("投标报价清单.xml", new[] { 0 }, "function hasSeal()", "平整场地")]
        [InlineData("工程量清单.xml", new[] { 2, 0, 1 }, "", "<")]
        public void 点击节点把该部分转成页面(string list, int[] path, string shown, string left)
        {
            Form1 form = Start();
            Load(form, ExeDirectory + "/data/" + list);

            Click(form, path);

            string page = File.ReadAllText(ExeDirectory + "/OK.html");
            Assert.Contains(shown, page);
            Assert.DoesNotContain(left, page);
        }
    }
}

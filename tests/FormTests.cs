/*
 * Drives Form1 end to end through reflection and simulated input. Each test builds the form with
 * Start, which points CurrentEXEDirectory at the test output directory. Load, Answer and Click
 * then open files, answer the modal dialogs and select tree nodes. The tests check the tree
 * through Show, the files the form writes beside the exe (OK.html, Fm.html) and the message box
 * texts. Answer must be called before the action that opens a dialog, because a modal dialog
 * blocks the calling code. Tests run one at a time because they share the exe directory, the pipe
 * name and the static timer.
 */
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
        /// <summary>
        /// The trailing '/' is trimmed because every path below is built by appending "/name".
        /// </summary>
        static readonly string ExeDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        static readonly string 投标报价清单 = ExeDirectory + "/data/投标报价清单.xml";
        static readonly string 工程量清单 = ExeDirectory + "/data/工程量清单.xml";
        /// <summary>
        /// This string is in Show's format: siblings are separated by spaces and children sit in
        /// parentheses after their parent.
        /// </summary>
        const string 投标树 = "封面 总说明 汇总(1号楼^单项工程汇总表(1号楼土建^单位工程汇总表(分部分项工程量清单计价表) 1号楼安装^单位工程汇总表(分部分项工程量清单计价表)) 2号楼^单项工程汇总表(2号楼土建^单位工程汇总表(分部分项工程量清单计价表)))";
        const string 签章页 = "<html><body>已签章</body></html>";
        const string 工程量树 = "封面 总说明 汇总(仓库^单项工程(仓库土建^单位工程(分部分项工程量清单) 仓库安装^单位工程(分部分项工程量清单)))";

        /// <summary>
        /// GetField with these flags does not return private fields declared on base classes, so
        /// the loop climbs the hierarchy until a type declares the field. If no type declares it,
        /// type becomes null and the call throws NullReferenceException.
        /// </summary>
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
            // Exceptions thrown inside the invoked method reach the test wrapped in
            // TargetInvocationException.
            return typeof(Form1).GetMethod(name, NonPublic).Invoke(form, args);
        }

        /// <summary>
        /// 如 Program 一样建立窗体；测试宿主的 StartupPath 不是 exe 所在目录，故指回测试输出目录
        /// </summary>
        static Form1 Start()
        {
            Form1 form = new Form1();
            // The constructor has already run with the old directory; only code that runs after
            // this line sees the new value.
            typeof(Form1).GetField("CurrentEXEDirectory", NonPublic).SetValue(form, ExeDirectory);
            return form;
        }

        static ToolStripItem Menu(Form1 form, string text)
        {
            // Only top-level items are searched. Single throws if the text matches no item or more
            // than one, so this call also asserts that the item exists.
            return form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        static TreeView Tree(Form1 form)
        {
            return (TreeView)Get(form, "treeView_SeeStructure");
        }

        static string Show(TreeNodeCollection nodes)
        {
            // Worked example: a node A with children B and C, followed by a sibling D, gives "A(B
            // C) D".
            return string.Join(" ", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Show(n.Nodes) + ")" : "")));
        }

        /// <summary>
        /// Shared by all tests; each new Answer replaces the previous timer so that only one timer
        /// answers dialogs.
        /// </summary>
        static System.Windows.Forms.Timer answering;

        /// <summary>
        /// 依次回答将出现的模态对话框：文件对话框填入给定的路径，消息框按下给定的按钮；返回各消息框的文字。
        /// 答完后再出现的对话框都取消，免得测试挂住
        /// </summary>
        static List<string> Answer(params object[] answers)
        {
            if (answering != null)
            {
                answering.Stop();
            }
            List<string> said = new List<string>();
            Queue<object> queue = new Queue<object>(answers);
            answering = new System.Windows.Forms.Timer();
            // A WinForms timer ticks on the UI thread, and a modal dialog's own message loop keeps
            // it ticking while the test thread waits inside ShowDialog or MessageBox.Show.
            answering.Interval = 100;
            answering.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                // When no modal form is open yet, the tick does nothing and the timer tries again
                // 100 ms later.
                if (dialog == null)
                {
                    return;
                }
                // Once the queue is empty, every further dialog gets Cancel.
                object answer = queue.Count > 0 ? queue.Dequeue() : DialogResult.Cancel;
                FieldInfo owner = dialog.GetType().GetField("owner", NonPublic);
                // Dialog forms without a private "owner" field are treated as message boxes, and
                // their text is recorded before they are answered. The list of texts therefore
                // follows the order in which the dialogs appeared.
                if (owner == null)
                {
                    said.Add((string)Get(dialog, "msgbox_text"));
                }
                if (answer is string)
                {
                    // For a file dialog, the path is typed into its file name box and its
                    // open/save button is pressed, as a user would do.
                    object fileDialog = owner.GetValue(dialog);
                    ((ComboBox)Get(fileDialog, "fileNameComboBox")).Text = (string)answer;
                    ((Button)Get(fileDialog, "openSaveButton")).PerformClick();
                }
                else
                {
                    // Setting DialogResult on a modal form closes it and returns that result to
                    // whoever showed it.
                    dialog.DialogResult = (DialogResult)answer;
                }
            };
            answering.Start();
            // The list is filled later by the timer, so the caller reads it only after the action
            // that shows the dialogs has returned.
            return said;
        }

        /// <summary>
        /// 文件 > 载入，在文件对话框里选中 file，再依次回答其后的消息框
        /// </summary>
        static List<string> Load(Form1 form, string file, params DialogResult[] then)
        {
            // The first answer goes to the open dialog raised by "载入", which is the first entry
            // under "文件"; the given results answer the message boxes that follow, in order.
            List<string> said = Answer(new object[] { file }.Concat(then.Cast<object>()).ToArray());
            ((ToolStripMenuItem)Menu(form, "文件")).DropDownItems[0].PerformClick();
            return said;
        }

        /// <summary>
        /// 手工做一个投标报价清单的商务标文件：Swb.xml 与 Fm.html 放在压缩文件的根下
        /// </summary>
        static string MakeBidFile()
        {
            // Example: a temp folder holding "content/Swb.xml" and "content/Fm.html" is zipped to
            // "content.sllt" beside it. CreateFromDirectory does not include the base folder, so
            // both files sit at the root of the archive.
            string content = TempFile("content");
            Directory.CreateDirectory(content);
            File.Copy(投标报价清单, content + "/Swb.xml");
            File.WriteAllText(content + "/Fm.html", 签章页);
            string bidFile = content + ".sllt";
            ZipFile.CreateFromDirectory(content, bidFile);
            return bidFile;
        }

        /// <summary>
        /// 签章页的 hasSeal() 为真时 DoJs 所做的（Mono 的 WebBrowser 没有引擎，不能运行页面的脚本）
        /// </summary>
        static void Seal(Form1 form)
        {
            typeof(Form1).GetField("IsSealed", NonPublic).SetValue(form, true);
            // Fm.html is written into the exe directory, which is also where the bid-file test
            // finds the signature page after loading.
            File.WriteAllText(ExeDirectory + "/Fm.html", 签章页);
        }

        static string TempFile(string name)
        {
            // A new GUID folder per call keeps files from different tests apart; only the folder
            // is created, not the file.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder + "/" + name;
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
                // Each number indexes the children of the node chosen before it, starting from the
                // roots. An empty path leaves node null.
                node = nodes[i];
                nodes = node.Nodes;
            }
            // The form is shown so the tree has a handle and Bounds gives real coordinates;
            // EnsureVisible scrolls the node into view.
            form.Show();
            node.EnsureVisible();
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + node.Bounds.Width / 2, node.Bounds.Y + node.Bounds.Height / 2, 0);
            // The protected OnMouseDown and OnMouseUp are invoked at the node's centre, so the
            // form's mouse handlers run as they would for a real click.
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

            // The page built for the clicked node is read from OK.html in the exe directory.
            string page = File.ReadAllText(ExeDirectory + "/OK.html");
            Assert.Contains(shown, page);
            Assert.DoesNotContain(left, page);
        }

        [Theory]
        [InlineData("汇总", "封面 总说明 汇总(分部分项工程量清单计价表)", new[] { 2, 0 })]
        [InlineData("工程", "封面 总说明 分部分项工程量清单计价表", new[] { 2 })]
        public void 版本只配到汇总时分部分项挂在汇总下或根下且能点击(string summary, string tree, int[] path)
        {
            // Builds a version 3.0 folder in the exe directory: GetInfo.xml with four nodes, an
            // XSD that accepts any content under 投标报价清单, and a copy of the 1.0 分部分项 stylesheet.
            // Copy overwrites so that reruns succeed.
            string version = ExeDirectory + "/3.0";
            Directory.CreateDirectory(version + "/xsd标准");
            Directory.CreateDirectory(version + "/商务标xslt/投标报价清单");
            File.WriteAllText(version + "/GetInfo.xml", "<GetInfo><totle>投标报价清单<节点 编码=\"招标人\" 名称=\"封面\"/><节点 编码=\"总说明\" 名称=\"总说明\"/><节点 编码=\"汇总\" 名称=\"汇总\"/><节点 编码=\"分部分项\" 名称=\"分部分项工程量清单计价表\"/></totle></GetInfo>");
            File.WriteAllText(version + "/xsd标准/投标报价清单.xsd", "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"投标报价清单\"><xs:complexType><xs:sequence><xs:any processContents=\"skip\" maxOccurs=\"unbounded\"/></xs:sequence><xs:anyAttribute processContents=\"skip\"/></xs:complexType></xs:element></xs:schema>");
            File.Copy(ExeDirectory + "/1.0/商务标xslt/投标报价清单/分部分项工程量清单计价表.xslt", version + "/商务标xslt/投标报价清单/分部分项工程量清单计价表.xslt", true);
            string file = TempFile("清单.xml");
            // Every "汇总>" is replaced, so with "工程" those tags become "工程>". The 分部分项 node then
            // goes to the root instead of under 汇总, as the second row expects.
            File.WriteAllText(file, File.ReadAllText(投标报价清单).Replace("版本=\"1.0\"", "版本=\"3.0\"").Replace("汇总>", summary + ">"));
            Form1 form = Start();

            Load(form, file);
            Assert.Equal(tree, Show(Tree(form).Nodes));
            Click(form, path);

            Assert.Contains("配管", File.ReadAllText(ExeDirectory + "/OK.html"));
        }

        [Fact]
        public void 启动时打开管道传来的清单()
        {
            Form1 form = Start();
            // The test plays the host on the pipe name "mypipey" and sends the list's path as
            // UTF-16 bytes.
            using (NamedPipeServerStream pipe = new NamedPipeServerStream("mypipey"))
            {
                Thread host = new Thread(() =>
                {
                    pipe.WaitForConnection();
                    byte[] path = Encoding.Unicode.GetBytes(投标报价清单);
                    pipe.Write(path, 0, path.Length);
                    pipe.Dispose();
                });
                // The writer runs on its own thread because WaitForConnection blocks until
                // IsPipeOpenFile connects from the test thread. Disposing the pipe in that thread
                // ends the stream for the reader.
                host.Start();

                // 构造函数已读过一次管道，那时 CurrentEXEDirectory 还不是 exe 所在目录，故再如启动时那样读一次
                Call(form, "IsPipeOpenFile");
                // Join makes sure the writer has finished before the tree is checked.
                host.Join();
            }

            Assert.Equal(投标树, Show(Tree(form).Nodes));
        }

        [Theory]
        [InlineData("版本=\"1.0\"", "版本=\"9.9\"", ".xml", "文件版本可能不正确，请检查")]
        [InlineData("工程量=\"40\"", "工程量=\"四十\"", ".xml", "四十")]
        [InlineData("版本", "版本", ".txt", "载入文件类型错误")]
        public void 载入不合格的文件时说明原因(string from, string to, string extension, string reason)
        {
            string file = TempFile("清单" + extension);
            File.WriteAllText(file, File.ReadAllText(投标报价清单).Replace(from, to));
            Form1 form = Start();

            List<string> said = Load(form, file, DialogResult.OK);
            // 清单不合格时程序调用 Application.Exit：收下它发出的退出消息，免得它结束下一个测试的对话框
            Application.DoEvents();

            // Single also asserts that exactly one message box appeared.
            Assert.Contains(reason, said.Single());
        }

        [Fact]
        public void 载入商务标文件显示结构树并取出签章页()
        {
            Form1 form = Start();

            Load(form, MakeBidFile());

            Assert.Equal(投标树, Show(Tree(form).Nodes));
            // A loaded bid file replaces "存为商务标文件" with "保存" and "另存为xml文件" in the menu.
            Assert.Equal(new[] { "文件", "保存", "另存为xml文件", "版本信息" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal(签章页, File.ReadAllText(ExeDirectory + "/Fm.html"));
        }

        [Fact]
        public void 另存为xml文件()
        {
            Form1 form = Start();
            Load(form, MakeBidFile());
            string copy = TempFile("副本.xml");

            List<string> said = Answer(copy, DialogResult.OK);
            Menu(form, "另存为xml文件").PerformClick();

            // The saved XML must equal the list that went into the bid file, and the message names
            // the chosen file.
            Assert.Equal(File.ReadAllText(投标报价清单), File.ReadAllText(copy));
            Assert.Equal(new[] { "副本.xml保存成功！" }, said);
        }

        [Fact]
        public void 保存商务标文件须先签章_存回打开的文件且能再次载入()
        {
            Form1 form = Start();
            string bidFile = MakeBidFile();
            Load(form, bidFile);
            // A node is selected first so that the save path has a page to work on.
            Click(form, 1);

            List<string> said = Answer(DialogResult.OK);
            Menu(form, "保存").PerformClick();
            Assert.Equal(new[] { "您还没有进行签章" }, said);

            Seal(form);
            File.Delete(bidFile); // 保存须重新写出打开的文件
            said = Answer(DialogResult.OK);
            Menu(form, "保存").PerformClick();
            Assert.Equal(new[] { "保存成功" }, said);
            using (ZipArchive zip = ZipFile.OpenRead(bidFile))
            {
                // Entry names are sorted so that the order of entries in the archive does not
                // matter.
                Assert.Equal(new[] { "Fm.html", "Swb.xml" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));
            }

            // Loading the rewritten file in a new form shows that it can be read again.
            Form1 again = Start();
            Load(again, bidFile);
            Assert.Equal(投标树, Show(Tree(again).Nodes));
        }

        [Fact]
        public void 清单签章后按其类型存为商务标文件()
        {
            Form1 form = Start();
            Load(form, 工程量清单);
            Click(form, 1);
            Seal(form);
            string name = TempFile("标书");

            // The name is given without an extension; a 工程量清单 must come out as ".sllg".
            List<string> said = Answer(name, DialogResult.OK);
            Menu(form, "存为商务标文件").PerformClick();

            Assert.Equal(new[] { "保存成功" }, said);
            Assert.True(File.Exists(name + ".sllg"));
        }

        [Fact]
        public void 版本信息()
        {
            Form1 form = Start();

            List<string> said = Answer(DialogResult.OK);
            Menu(form, "版本信息").PerformClick();

            Assert.Equal(new[] { "当前版本：2.1.0" }, said);
        }

        [Fact]
        public void 签章未保存就关闭时先询问_取消则不关_关闭后删除临时文件()
        {
            Form1 form = Start();
            Load(form, 投标报价清单);
            Click(form, 1);
            Seal(form);

            // The answer is queued before Close because the unsaved-changes question is shown
            // modally during closing.
            List<string> said = Answer(DialogResult.Cancel);
            form.Close();
            Assert.Equal(new[] { "您确定不保存？" }, said);
            Assert.True(form.Visible);
            Assert.True(File.Exists(ExeDirectory + "/OK.html"));

            // Yes lets the close go ahead, after which OK.html must be gone.
            Answer(DialogResult.Yes);
            form.Close();
            Assert.False(form.Visible);
            Assert.False(File.Exists(ExeDirectory + "/OK.html"));
        }

        [Fact]
        public void 改变窗口大小时树和页面按比例缩放()
        {
            Form1 form = Start();
            TreeView tree = Tree(form);
            Control browser = (Control)Get(form, "webBrowser_show");

            form.Width = 2 * form.Width;

            // 设计时窗口宽 924，树宽 208，页面宽 692
            Assert.InRange((float)tree.Width / form.Width, 0.2f, 0.23f);
            Assert.InRange((float)browser.Width / form.Width, 0.7f, 0.75f);
            Assert.Equal(tree.Width + 20, browser.Left);
        }
    }
}

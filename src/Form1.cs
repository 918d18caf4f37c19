/*
 * Loads a bill-of-quantities XML, or a packaged file whose extension appears in FileSaveType, and
 * validates it against an XSD chosen by its version attribute. It then builds a navigation tree
 * from the per-version GetInfo.xml description and renders each selected tree node through an XSLT
 * into a temporary page shown in the browser. Once the shown page reports a seal, the page HTML
 * and the source XML are zipped back into a package. UseXsdCheckXml must run before LoadXmlinfo
 * because it sets VersionDirectory, and LoadXmlinfo sets the FileType that Showhtml uses. The
 * flags IsReadSWBFile, IsSealed and IsSaved are shared by loading, DoJs, saving and closing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Xml;


namespace Tender
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Last directory picked in the load dialog, persisted between runs in OpenFilePath.vx
        /// beside the executable.
        /// </summary>
        string OpenFilePath = "";
        /// <summary>
        /// Path of the loaded package; the "保存" save overwrites this file.
        /// </summary>
        string SaveSWBPath;
        /// <summary>
        /// True only after a package file (not a bare XML) was recognised; Showhtml then shows the
        /// stored Fm.html for the 招标人 node, and SaveSWBfile re-snapshots the page.
        /// </summary>
        bool IsReadSWBFile;
        /// <summary>
        /// Set by DoJs from the page's hasSeal script; SaveSWBfile refuses to save while it is
        /// false, and closing only prompts when it is true.
        /// </summary>
        bool IsSealed;
        /// <summary>
        /// Cleared when a new seal is captured or a file is loaded, set after a successful save;
        /// used for the resave and close prompts.
        /// </summary>
        bool IsSaved;
        string JSHasValue;
        /// <summary>
        /// Width ratios captured once in the constructor and re-applied on every resize, so both
        /// panes keep their share of the form width.
        /// </summary>
        float ratTreeAndForm;
        float ratWebAndForm;
        /// <summary>
        /// XML currently displayed: either the chosen .xml file or Ls/Swb.xml extracted from a
        /// package.
        /// </summary>
        string inputXMLpath;
        /// <summary>
        /// All temporary files (OK.html, XslUseFile.xml, Fm.html, Swb.xml, Ls, Ls.zip) are created
        /// under this directory.
        /// </summary>
        string CurrentEXEDirectory;
        /// <summary>
        /// Root element name of the loaded XML (or the FileSaveType key for a package); selects the
        /// XSLT subfolder and the extension used when saving.
        /// </summary>
        string FileType;
        /// <summary>
        /// CurrentEXEDirectory plus the value of the root element's first attribute; expected to
        /// hold xsd标准, GetInfo.xml and 商务标xslt.
        /// </summary>
        string VersionDirectory;
        /// <summary>
        /// File names without extension found in the xsd标准 folder, matched against the XML root
        /// element name.
        /// </summary>
        List<string> XsdList = new List<string>();
        string HtmlFilePath;
        /// <summary>
        /// Both names start with a slash because they are appended directly to a directory path.
        /// </summary>
        string HTMLNAME = "/Fm.html";
        string XMLNAME = "/Swb.xml";
        /// <summary>
        /// Maps a root element name to the package extension; read in both directions, to recognise
        /// a package on load and to pick the extension on save.
        /// </summary>
        Dictionary<string, string> FileSaveType = new Dictionary<string, string>
        {
            { "工程量清单",".sllg"},
            { "投标报价清单",".sllt"},
            {"招标控制价清单",".sllz"},
        };
       
        public Form1()
        {
            this.InitializeComponent();
            // Taken right after InitializeComponent so the ratios reflect the designer layout;
            // e.g. a ratio of 0.2 makes the tree 300 pixels wide on a 1500-pixel form.
            this.ratTreeAndForm = (float)this.treeView_SeeStructure.Width / this.Width;
            this.ratWebAndForm = (float)this.webBrowser_show.Width / this.Width;
            // Subscribed only after the ratios exist, so SetAutoSize never runs with zero ratios.
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            CurrentEXEDirectory = Application.StartupPath;
            webBrowser_show.ScriptErrorsSuppressed = true;
            // Clears temporary files left by an earlier run before anything is loaded.
            DeleteFiles();
            SetMenu(true);
            // Blocks the constructor for up to 1.5 seconds while trying the pipe; if nothing
            // answers, the form opens empty.
            IsPipeOpenFile();
        }

        /// <summary>
        /// 判断是否接收到管道的字符串
        /// </summary>
        private void IsPipeOpenFile()
        {

            // GetPipeString returns null on any failure, and File.Exists returns false for null,
            // so nothing is loaded then.
            string fileFullPath = GetPipeString();
            if (File.Exists(fileFullPath))
            {
                SetMenu(true);
                IsReadSWBFile = false;
                IsSealed = false;
                SaveBtn.Text = "存为商务标文件";
                DeleteFiles();
                inputXMLpath = fileFullPath;
                // Validation sets VersionDirectory; a missing version folder or a failed
                // validation leaves it absent or null, which stops loading here.
                UseXsdCheckXml(inputXMLpath);
                if (!Directory.Exists(VersionDirectory))
                {
                    return;
                }
                LoadXmlinfo(inputXMLpath);
                HtmlFilePath = CurrentEXEDirectory + HTMLNAME;
            
            }
        }

        /// <summary>
        /// 字符编码转换
        /// </summary>
        /// <param name="recvStr"></param>
        /// <returns></returns>
        public string UTF8ToUnicode(string recvStr)
        {
            // Round-trips the text through the system default code page, so characters that page
            // cannot represent come back as its replacement character.
            byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(recvStr);// 将utf-8的字符串转换为 utf-8编码格式的字节数组
            byte[] defaultBytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Default, utf8Bytes);// 将 utf-8编码格式的字节数组 转换成 GB2312的字节数组
            return System.Text.Encoding.Default.GetString(defaultBytes);
        }

        /// <summary>
        /// 管道接收传过来的字符串
        /// </summary>
        /// <returns></returns>
        private string GetPipeString()
        {
            try
            {
                #region 建立管道通信
                // Connects as a client to a named pipe on the local machine ("."); a server must
                // already be listening.
                NamedPipeClientStream pipeClient =
                    new NamedPipeClientStream(".", "mypipey",
                        PipeDirection.InOut, PipeOptions.None,
                        TokenImpersonationLevel.Anonymous);

                System.Console.WriteLine("这是怎么回事啊？");
                // Waits at most 1500 ms; a timeout throws and is caught below, returning null.
                pipeClient.Connect(1500);
                System.Console.WriteLine("连接成功！");
                #endregion

                // ReadToEnd returns only after the server closes its end; the whole UTF-16 text is
                // treated as one file path by the caller.
                string strResult = new StreamReader(pipeClient, Encoding.Unicode).ReadToEnd();
                pipeClient.Close();
                System.Console.WriteLine("读取数据！");
                System.Console.WriteLine(strResult);

                return strResult;


            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                return null;

            }
        }

        /// <summary>
        /// 打开外传过来的文件
        /// </summary>
        private void OpenFiles()
        {
            
        }
        /// <summary>
        /// 窗体大小变化时更改显示区域
        /// </summary>
        private void SetAutoSize()
        {
            // Keeps a 20-pixel gap between the tree and the browser, with both widths scaled from
            // the ratios captured at start-up.
            this.treeView_SeeStructure.Width = (int)(this.Width * ratTreeAndForm);
            this.webBrowser_show.Location = new Point(this.treeView_SeeStructure.Width + 20, this.treeView_SeeStructure.Location.Y);
            this.webBrowser_show.Width = (int)(this.Width * ratWebAndForm);
        }

        private void VersionInfo(string input)
        {
            
        }
        /// <summary>
        /// 窗体大小变化函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            SetAutoSize();
        }

        /// <summary>
        /// 文件载入按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 载入ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ls.zip receives a copy of a package and Ls is its extraction folder; both are reused
            // and overwritten on every load.
            string tempZipFile = this.CurrentEXEDirectory + "/Ls.zip";
            string tempUnZipDirectory = this.CurrentEXEDirectory + "/Ls";

            OpenFileDialog dialog = new OpenFileDialog();

            // Multiselect is allowed, so choosing more than one file is caught below with a
            // message and loads nothing.
            dialog.Multiselect = true;

            
            string SavePathFile = this.CurrentEXEDirectory + @"/OpenFilePath.vx";
            if (File.Exists(SavePathFile))
            {
                OpenFilePath = File.ReadAllText(SavePathFile);
            }
            else
            {
                OpenFilePath = "";
            }

            if (OpenFilePath != "")
            {
                dialog.InitialDirectory = OpenFilePath;
            }
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The directory is only remembered when the dialog returns OK; on cancel FileNames
                // is empty and none of the branches below run.
                OpenFilePath = Path.GetDirectoryName(dialog.FileName);
                File.WriteAllText(SavePathFile, OpenFilePath);
            }
            if (dialog.FileNames.Length > 1)
            {
                MessageBox.Show("只允许选择一个文件！");
            }
            if (dialog.FileNames.Length == 1)
            {
                IsReadSWBFile = false;
                IsSealed = false;
                IsSaved = false;

                // Removes the previous file's extracted folder and page copies so that stale
                // Fm.html or Swb.xml cannot be picked up.
                if (Directory.Exists(tempUnZipDirectory))
                {
                    Directory.Delete(tempUnZipDirectory, true);
                }
                File.Delete(this.CurrentEXEDirectory + HTMLNAME);
                File.Delete(this.CurrentEXEDirectory + XMLNAME);

                // Blanks the browser so the previous file's page is not shown while the new one
                // loads.
                this.webBrowser_show.Navigate("about:blank");
                // A plain XML gets only the version menu item; its extension check is
                // case-insensitive, unlike the package check in GetInputFileType.
                if (Path.GetExtension(dialog.FileName).ToLower() == ".xml")
                {
                    SetMenu(true);
                    IsReadSWBFile = false;
                    IsSealed = false;
                    SaveBtn.Text = "存为商务标文件";
                    DeleteFiles();

                    inputXMLpath = dialog.FileName;
                    UseXsdCheckXml(inputXMLpath);
                    // UseXsdCheckXml has already shown a message in this case; stopping here keeps
                    // LoadXmlinfo from reading a missing GetInfo.xml.
                    if (!Directory.Exists(VersionDirectory))
                    {
                        return;
                    }
                    LoadXmlinfo(inputXMLpath);
                    HtmlFilePath = this.CurrentEXEDirectory + HTMLNAME;
                }
                else if (GetInputFileType(dialog.FileName, tempZipFile))
                {
                    SaveSWBPath = dialog.FileName;

                    ZipMethod.MyExtract(tempZipFile, tempUnZipDirectory);
                    this.inputXMLpath = tempUnZipDirectory + XMLNAME;
                    // Packages also get the "另存为xml文件" item, which copies the extracted Swb.xml
                    // elsewhere.
                    SetMenu(false);
                    UseXsdCheckXml(inputXMLpath);
                    if (!Directory.Exists(VersionDirectory))
                    {
                        return;
                    }
                    LoadXmlinfo(inputXMLpath);

                    HtmlFilePath = this.CurrentEXEDirectory + HTMLNAME;
                    // Copies the stored page beside the executable so that Showhtml, DoJs and
                    // SaveSWBfile all work on the same Fm.html; this copy does not overwrite, and
                    // the earlier deletes guarantee no file is in the way.
                    File.Copy(tempUnZipDirectory + HTMLNAME, HtmlFilePath);
                }
                else
                {
                    // Clears the tree so the previous file's structure is not left on screen after
                    // a rejected file.
                    treeView_SeeStructure.Nodes.Clear();
                    MessageBox.Show("载入文件类型错误");


                }
            }

        }
               

        /// <summary>
        /// 获取xsd文件的名称
        /// </summary>
        private void GetXSDfiles()
        {
            // Every entry in the folder is listed, subfolders included, with its extension dropped
            // so it can be compared with a root element name.
            XsdList.Clear();
            string strPath = VersionDirectory + "/xsd标准";
            if (Directory.Exists(strPath))
            {
                DirectoryInfo theDir = new DirectoryInfo(strPath);

                FileSystemInfo[] files = theDir.GetFileSystemInfos();
                foreach (FileSystemInfo file in files)
                {
                    XsdList.Add(Path.GetFileNameWithoutExtension(file.FullName));
                }

            }
            else
            {

                // With no xsd标准 folder, XsdList stays empty and UseXsdCheckXml validates nothing.
                MessageBox.Show("缺少XSD文件！请检查");
            }
        }
        /// <summary>
        /// 转换XML到HTML页面
        /// </summary>
        /// <param name="inputXML"></param>
        private void Showhtml(string inputXML)
        {

            // DoJs runs before the new page replaces the old one, so a seal placed on the page
            // still on screen is captured and written to Fm.html first.
            webBrowser_show.Refresh();
            DoJs();
            // For the 招标人 node of a package or of a sealed document, the stored Fm.html is shown
            // instead of re-rendering, so an existing seal stays visible.
            if (treeView_SeeStructure.SelectedNode.Tag != null && IsReadSWBFile)
            {
                if (treeView_SeeStructure.SelectedNode.Tag.ToString() == "招标人")
                {
                    webBrowser_show.Navigate(HtmlFilePath);
                    return;
                }
            }
            if (treeView_SeeStructure.SelectedNode.Tag != null && IsSealed)
            {
                if (treeView_SeeStructure.SelectedNode.Tag.ToString() == "招标人")
                {
                    webBrowser_show.Navigate(HtmlFilePath);
                    return;
                }
            }

                    
            // doc keeps the whole file (its root name is read further down), while xmlDoc is a
            // separate copy that is pruned to the selected branch.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(inputXML);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(doc.OuterXml);

            //删除不是本节点及下级第一子节点的其它节点
            System.Xml.Xsl.XslCompiledTransform transform = new System.Xml.Xsl.XslCompiledTransform(true);

            if (treeView_SeeStructure.SelectedNode.Tag != null)
            {

                #region 单项工程
                // Assumes a tree node's position among its siblings matches its position in the
                // document-order list of elements with the same name; e.g. with three 单项工程名称
                // elements and Index 1, the containers of the first and third are removed.
                int nodeIndex = treeView_SeeStructure.SelectedNode.Index;
                if (treeView_SeeStructure.SelectedNode.Tag.ToString() == "单项工程名称")
                {
                    XmlNodeList nodelist = xmlDoc.SelectNodes("//" + treeView_SeeStructure.SelectedNode.Tag);

                    for (int i = 0; i < nodelist.Count; i++)
                    {
                        if (i != nodeIndex)
                        {
                            // Removes the name element's parent, i.e. the whole container holding
                            // that project, not just the name.
                            nodelist[i].ParentNode.ParentNode.RemoveChild(nodelist[i].ParentNode);
                        }
                    }

                }
                #endregion
                #region 单位工程
                // First prunes to the parent project, so the second query only returns that
                // project's units and nodeIndex lines up with them.
                if (treeView_SeeStructure.SelectedNode.Tag.ToString() == "单位工程名称")
                {
                    if (treeView_SeeStructure.SelectedNode.Parent != null)
                    {
                        int parentIndex = treeView_SeeStructure.SelectedNode.Parent.Index;
                        XmlNodeList parentList = xmlDoc.SelectNodes("//" + treeView_SeeStructure.SelectedNode.Parent.Tag);
                        for (int i = 0; i < parentList.Count; i++)
                        {
                            if (i != parentIndex)
                            {
                                parentList[i].ParentNode.ParentNode.RemoveChild(parentList[i].ParentNode);
                            }
                        }
                        XmlNodeList nodelist = xmlDoc.SelectNodes("//" + treeView_SeeStructure.SelectedNode.Tag);

                        for (int i = 0; i < nodelist.Count; i++)
                        {
                            if (i != nodeIndex)
                            {
                                nodelist[i].ParentNode.ParentNode.RemoveChild(nodelist[i].ParentNode);
                            }
                        }
                    }
                }
                #endregion

            }
            else
            {
                #region 分部分项
                // A null Tag marks a page leaf added by SetNode; its parent is a unit and its
                // grandparent a project, whose containers are pruned here.
                if (treeView_SeeStructure.SelectedNode.Parent != null && treeView_SeeStructure.SelectedNode.Parent.Parent != null)
                {
                    if (treeView_SeeStructure.SelectedNode.Parent.Parent.Parent != null)
                    {
                        // Project-level pruning only happens when the grandparent has siblings;
                        // with a single project nothing needs removing.
                        if (treeView_SeeStructure.SelectedNode.Parent.Parent.PrevNode != null || treeView_SeeStructure.SelectedNode.Parent.Parent.NextNode != null)
                        {
                            int parentIndex = treeView_SeeStructure.SelectedNode.Parent.Parent.Index;
                            XmlNodeList parentList = xmlDoc.SelectNodes("//" + treeView_SeeStructure.SelectedNode.Parent.Parent.Tag);
                            for (int i = 0; i < parentList.Count; i++)
                            {
                                if (i != parentIndex)
                                {
                                    parentList[i].ParentNode.ParentNode.RemoveChild(parentList[i].ParentNode);
                                }
                            }
                        }
                    }
                    else
                    {
                        int parentIndex = treeView_SeeStructure.SelectedNode.Parent.Parent.Index;
                        XmlNodeList parentList = xmlDoc.SelectNodes("//" + treeView_SeeStructure.SelectedNode.Parent.Parent.Tag);
                        for (int i = 0; i < parentList.Count; i++)
                        {
                            // Here the grandparent is a top-level node, and its index is offset by
                            // two, so element i is kept when i equals parentIndex minus 2; e.g.
                            // parentIndex 3 keeps the second project (i = 1).
                            if (i + 2 != parentIndex)
                            {
                                parentList[i].ParentNode.ParentNode.RemoveChild(parentList[i].ParentNode);
                            }
                        }
                    }

                    int nodeIndex = treeView_SeeStructure.SelectedNode.Parent.Index;
                    XmlNodeList nodelist = xmlDoc.SelectNodes("//" + treeView_SeeStructure.SelectedNode.Parent.Tag);
                    // With a single unit there is nothing to prune.
                    if (nodelist.Count > 1)
                    {
                        for (int i = 0; i < nodelist.Count; i++)
                        {
                            if (i != nodeIndex)
                            {
                                nodelist[i].ParentNode.ParentNode.RemoveChild(nodelist[i].ParentNode);
                            }
                        }
                    }

                }
                #endregion

            }
            // The pruned document is written to disk because the transform below reads its input
            // from a file path.
            xmlDoc.Save(CurrentEXEDirectory + "/XslUseFile.xml");


            string xsltfile = null;
            // Tree text has the form name^label; project and unit nodes pick the XSLT named after
            // the label part, e.g. "A^B" uses B.xslt, while other nodes use their full text.
            string[] textParts = treeView_SeeStructure.SelectedNode.Text.Split('^');
            if (treeView_SeeStructure.SelectedNode.Tag != null)
            {
                if (treeView_SeeStructure.SelectedNode.Tag.ToString() == "单项工程名称" || treeView_SeeStructure.SelectedNode.Tag.ToString() == "单位工程名称")
                {

                    xsltfile = textParts[1] + ".xslt";
                }
                else
                {
                    xsltfile = treeView_SeeStructure.SelectedNode.Text + ".xslt";

                }
            }
            else
            {
                xsltfile = treeView_SeeStructure.SelectedNode.Text + ".xslt";

            }
            // For 工程量清单 documents, project and unit nodes show an empty page instead of running a
            // transform.
            if (doc.DocumentElement.Name == "工程量清单")
            {
                if (treeView_SeeStructure.SelectedNode.Tag != null)
                {
                    if (treeView_SeeStructure.SelectedNode.Tag.ToString() == "单项工程名称" || treeView_SeeStructure.SelectedNode.Tag.ToString() == "单位工程名称")
                    {
                        string tmpHtmlFile = CurrentEXEDirectory + "/OK.html";
                        File.Create(tmpHtmlFile).Close();
                        webBrowser_show.Navigate(tmpHtmlFile);
                        return;
                    }
                }
            }

            // Stylesheets live under the version folder, in a subfolder named after FileType.
            transform.Load(VersionDirectory + @"\商务标xslt" + @"\" + FileType + @"\" + xsltfile);


            string tempHtmlFile = CurrentEXEDirectory + "/OK.html";
            // OK.html is overwritten on every selection, and the browser is pointed at it.
            transform.Transform(CurrentEXEDirectory + "/XslUseFile.xml", tempHtmlFile);

            webBrowser_show.Navigate(tempHtmlFile);

        }


        /// <summary>
        /// 通过XSD文件验证XML格式是否正确
        /// </summary>
        /// <param name="SourceXML"></param>
        private void UseXsdCheckXml(string SourceXML)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SourceXML);
            XmlNode rootNode = xmlDoc.DocumentElement;
            // The first attribute of the root element is taken as the version, whatever its name,
            // and selects the folder of XSDs, XSLTs and GetInfo.xml.
            string version = rootNode.Attributes[0].Value;
            VersionDirectory = this.CurrentEXEDirectory + "/" + version;
            if (!Directory.Exists(VersionDirectory))
            {
                MessageBox.Show("文件版本可能不正确，请检查");
                return;
            }
            GetXSDfiles();
            // Validates against the XSD whose file name equals the root element name; if none
            // matches, the message below is shown once, after the last entry has been checked.
            for (int i = 0; i < XsdList.Count; i++)
            {
                if (rootNode.Name == XsdList[i])
                {
                    try
                    {
                        XsdTest xsd = new XsdTest();
                        string result = xsd.ValidateFile(SourceXML, VersionDirectory + "/xsd标准/" + XsdList[i] + ".xsd");
                        // XsdTest.ValidateFile returns the text "正确" on success; any other text is
                        // shown to the user as it is.
                        if (result != "正确")
                        {
                            MessageBox.Show(result);
                            Application.Exit();
                            // A null VersionDirectory makes the caller's Directory.Exists check
                            // fail, so loading stops there.
                            VersionDirectory = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    break;
                }
                if (i == XsdList.Count - 1)
                {
                    MessageBox.Show("您载入的不是正确的商务标文件,请检查");
                }
            }
        }


        /// <summary>
        /// 载入XML文件（主程序核心）
        /// </summary>
        /// <param name="SourceXML"></param>
        private void LoadXmlinfo(string SourceXML)
        {

            treeView_SeeStructure.Nodes.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SourceXML);
            XmlNode rootNode = xmlDoc.DocumentElement;

            // Overrides the FileType set by GetInputFileType with the root element name; the XSLT
            // path and save extension use this value.
            FileType = rootNode.Name;

            XmlDocument infoDoc = new XmlDocument();
            infoDoc.Load(VersionDirectory + "/GetInfo.xml");
            // Each totle element in GetInfo.xml describes one document type; the one whose
            // InnerText equals FileType supplies the tree levels.
            XmlNodeList typeNodes = infoDoc.SelectNodes("//totle");
            XmlNodeList infoNodes = null;
            for (int i = 0; i < typeNodes.Count; i++)
            {
                if (FileType == typeNodes[i].InnerText)
                {
                    infoNodes = typeNodes[i].ChildNodes;
                    break;
                }
                // If no type matches, loading stops with an empty tree and the save button stays
                // hidden.
                if (i == typeNodes.Count - 1)
                {

                    return;
                }

            }
            // The save button is only shown once a document type has been matched.
            SaveBtn.Visible = true;

            #region  各种节点展示调用
            XmlNode RecruitNode = xmlDoc.SelectSingleNode("//招标人");
            XmlNode SummaryNode = xmlDoc.SelectSingleNode("//总说明");

            List<KeyValuePair<string, string>> levelNodes = new List<KeyValuePair<string, string>>();

            List<string> pageNames = new List<string>();
            // Each element child carries a key in attribute 0 and a display label in attribute 1;
            // text nodes are skipped.
            for (int k = 0; k < infoNodes.Count; k++)
            {
                if (infoNodes[k].NodeType != XmlNodeType.Text)
                {
                    // Structural keys go to levelNodes in GetInfo.xml order, and the code below
                    // indexes them by position (0 招标人, 1 总说明, 2 汇总, 3 单项工程名称, 4 单位工程名称); every
                    // other entry becomes a page leaf under each unit.
                    if (infoNodes[k].Attributes[0].Value == "招标人" || infoNodes[k].Attributes[0].Value == "总说明" || infoNodes[k].Attributes[0].Value == "汇总" || infoNodes[k].Attributes[0].Value == "单项工程名称" || infoNodes[k].Attributes[0].Value == "单位工程名称")
                    {
                        levelNodes.Add(new KeyValuePair<string, string>(infoNodes[k].Attributes[0].Value, infoNodes[k].Attributes[1].Value));
                    }
                    else
                    {
                        pageNames.Add(infoNodes[k].Attributes[1].Value);
                    }

                }
            }
            if (RecruitNode != null)
            {
                TreeNode recruitTreeNode = new TreeNode();
                recruitTreeNode.Text = levelNodes[0].Value;


                recruitTreeNode.Tag = levelNodes[0].Key;
                treeView_SeeStructure.Nodes.Add(recruitTreeNode);
            }
            if (SummaryNode != null)
            {
                TreeNode summaryTreeNode = new TreeNode();
                summaryTreeNode.Text = levelNodes[1].Value;
                summaryTreeNode.Tag = levelNodes[1].Key;
                treeView_SeeStructure.Nodes.Add(summaryTreeNode);
            }

            // One 汇总 tree node is created per 汇总 element, and the project and unit structure is
            // rebuilt under each one.
            XmlNodeList SumList = xmlDoc.SelectNodes("//汇总");

            if (SumList.Count != 0)
            {
                for (int i = 0; i < SumList.Count; i++)
                {
                    TreeNode sumTreeNode = new TreeNode();
                    sumTreeNode.Text = levelNodes[2].Value;
                    sumTreeNode.Tag = levelNodes[2].Key;
                    treeView_SeeStructure.Nodes.Add(sumTreeNode);
                    // With fewer than four level entries there is no project level: SetNode(0, …,
                    // 1) steps through levels 2, 3 and 4 to 5, which attaches the page names
                    // directly under the 汇总 node.
                    if (levelNodes.Count < 4)
                    {
                        SetNode(0, sumTreeNode, 1, levelNodes, xmlDoc, pageNames);
                        continue;
                    }
                    // Count of project name elements in the document; when there are none, SetNode
                    // falls through to the unit level under the same parent.
                    XmlNodeList projectNodes = xmlDoc.SelectNodes("//" + levelNodes[3].Key);
                    if (projectNodes.Count != 0)
                    {
                        SetNode(projectNodes.Count, sumTreeNode, 3, levelNodes, xmlDoc, pageNames);
                    }
                    else
                    {
                        SetNode(0, sumTreeNode, 3, levelNodes, xmlDoc, pageNames);

                    }
                }
            }
            else
            {
                if (levelNodes.Count < 4)
                {
                    SetNode(0, null, 1, levelNodes, xmlDoc, pageNames);
                    return;
                }

                XmlNodeList projectNodes = xmlDoc.SelectNodes("//" + levelNodes[3].Key);


                if (projectNodes.Count != 0)
                {
                    SetNode(projectNodes.Count, null, 3, levelNodes, xmlDoc, pageNames);
                }
                else
                {


                    SetNode(0, null, 3, levelNodes, xmlDoc, pageNames);
                }

            }

            #endregion
        }
        /// <summary>
        /// 递归节点生成Tree
        /// </summary>
        /// <param name="num"></param>
        /// <param name="parentNode"></param>
        /// <param name="level"></param>
        /// <param name="levelNodes"></param>
        /// <param name="doc"></param>
        /// <param name="pageNames"></param>
        private void SetNode(int num, TreeNode parentNode, int level, List<KeyValuePair<string, string>> levelNodes, XmlDocument doc, List<string> pageNames)
        {
            // num is how many tree nodes to create at this level, and level indexes levelNodes;
            // level 5 means the page leaves, and num 0 below 5 means "work out the count and move
            // on".
            if (num != 0 && level < 5)
            {
                for (int i = 0; i < num; i++)
                {
                    TreeNode newNode = new TreeNode();
                    // All elements named by this level's key, in document order; the i-th one is
                    // taken as the i-th tree node.
                    XmlNodeList nameNodes = doc.SelectNodes("//" + levelNodes[level].Key);

                    string projectName = null;
                    if (levelNodes[level].Key == "单项工程名称")
                    {
                        projectName = nameNodes[i].InnerText;
                    }
                    if (levelNodes[level].Key == "单位工程名称")
                    {
                        if (levelNodes[level - 1].Key == "单项工程名称")
                        {
                            // Finds the parent project by matching the name part of the parent's
                            // text (before ^) with the project name elements' text.
                            string[] parentTextParts = parentNode.Text.Split('^');


                            XmlNodeList parentList = doc.SelectNodes("//" + levelNodes[level - 1].Key);
                            for (int j = 0; j < parentList.Count; j++)
                            {
                                if (parentTextParts[0] == parentList[j].InnerText)
                                {
                                    // Expects the project name element to be followed by a
                                    // container whose i-th child holds the unit name as its second
                                    // child; when that container has at most one child, this
                                    // branch stops adding units.
                                    if (parentList[j].NextSibling.ChildNodes.Count > 1)
                                    {
                                        projectName = parentList[j].NextSibling.ChildNodes[i].ChildNodes[1].InnerText;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                            }

                        }
                        else
                        {
                            projectName = nameNodes[i].InnerText;
                        }


                    }


                    // The name^label format is what Showhtml splits to choose the XSLT.
                    newNode.Text = projectName + "^" + levelNodes[level].Value;

                    newNode.Tag = levelNodes[level].Key;


                    if (parentNode != null)
                    {
                        parentNode.Nodes.Add(newNode);
                    }
                    else
                    {
                        treeView_SeeStructure.Nodes.Add(newNode);
                    }

                    // Units get the page names as plain children with no Tag; Showhtml relies on
                    // that null Tag to recognise page leaves.
                    if (level == 4)
                    {

                        for (int j = 0; j < pageNames.Count; j++)
                        {
                            newNode.Nodes.Add(pageNames[j]);
                        }
                    }
                    else
                    {
                        XmlNodeList childList = null;

                        // Takes the children of the container that follows the i-th name element;
                        // their count becomes the number of nodes at the next level.
                        for (int j = 0; j < nameNodes.Count; j++)
                        {
                            if (j == i)
                            {
                                childList = nameNodes[j].NextSibling.ChildNodes;
                            }
                        }
                        // 工程量清单 documents count every child of the container, while other types
                        // use one less.
                        if (doc.DocumentElement.Name == "工程量清单")
                        {
                            SetNode(childList.Count, newNode, level + 1, levelNodes, doc, pageNames);

                        }
                        else
                        {
                            SetNode(childList.Count - 1, newNode, level + 1, levelNodes, doc, pageNames);
                        }

                    }

                }

            }
            else if (level == 5)
            {
                if (parentNode != null)
                {
                    for (int i = 0; i < pageNames.Count; i++)
                    {
                        parentNode.Nodes.Add(pageNames[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < pageNames.Count; i++)
                    {
                        treeView_SeeStructure.Nodes.Add(pageNames[i]);
                    }
                }

            }
            else
            {
                // Reached with num 0: without a project level it just steps down; at the last
                // configured level it counts that level's elements and retries the same level,
                // otherwise it counts the next level's elements and descends.
                if (levelNodes.Count < 4)
                {
                    SetNode(0, parentNode, level + 1, levelNodes, doc, pageNames);
                }
                else if (level == levelNodes.Count - 1)
                {
                    XmlNodeList levelList = doc.SelectNodes("//" + levelNodes[level].Key);


                    SetNode(levelList.Count, parentNode, level, levelNodes, doc, pageNames);
                }
                else
                {
                    XmlNodeList levelList = doc.SelectNodes("//" + levelNodes[level + 1].Key);
                    SetNode(levelList.Count, parentNode, level + 1, levelNodes, doc, pageNames);
                }


            }



        }
        /// <summary>
        /// 小结点被点击，转到对应的POST函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_SeeStructure_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Rendering is synchronous (file writes, XSLT, navigate), so the wait cursor covers
            // the whole Showhtml call.
            this.Cursor = Cursors.WaitCursor;
            Showhtml(this.inputXMLpath);

            this.Cursor = Cursors.Default;

        }




        private void webBrowser_show_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
           
        }


        /// <summary>
        /// 调用网页上的JS函数
        /// </summary>
        private void DoJs()
        {

            // Document is null until the browser has loaded something, e.g. right after start-up.
            if (webBrowser_show.Document == null)
            {
                return;
            }

            // InvokeScript returns null when the page defines no hasSeal, so only pages that do
            // define it can change the seal state.
            if (webBrowser_show.Document.InvokeScript("hasSeal") != null)
            {

                // A script true comes back as a boolean whose ToString is "True"; that text is
                // what is compared below.
                JSHasValue = webBrowser_show.Document.InvokeScript("hasSeal").ToString();
                if (JSHasValue == "True")
                {

                    IsSealed = true;
                    // The live DOM, including a seal added in the page, is written to Fm.html as
                    // UTF-8, and IsSaved is cleared so the new seal has to be saved.
                    String outerHTML = webBrowser_show.Document.GetElementsByTagName("HTML")[0].OuterHtml;

                    File.WriteAllText(this.CurrentEXEDirectory + HTMLNAME, outerHTML, System.Text.Encoding.UTF8);
                    JSHasValue = null;
                    IsSaved = false;

                }
                else
                {
                    // A page whose hasSeal is not true clears the seal flag, even if an earlier
                    // page had set it.
                    IsSealed = false;
                }
            }
        }
        /// <summary>
        /// 获取载入的文件类型
        /// </summary>
        /// <param name="inputfile"></param>
        /// <param name="Zipfile"></param>
        /// <returns></returns>
        private bool GetInputFileType(string inputfile, string Zipfile)
        {

            // Clears every temporary file and Ls before the new package is staged.
            DeleteFiles();

            string strExtension = Path.GetExtension(inputfile);
            foreach (KeyValuePair<string, string> kvp in FileSaveType)
            {
                // The match is exact and case-sensitive, so e.g. ".SLLT" is not recognised as a
                // package.
                if (strExtension == kvp.Value)
                {
                    // The "保存" caption is what later makes SaveSWBfile overwrite this same package
                    // instead of asking for a path.
                    SaveBtn.Text = "保存";
                    IsReadSWBFile = true;
                    if (File.Exists(Zipfile))
                    {
                        File.Delete(Zipfile);
                    }
                    // The package is copied to Ls.zip for extraction, and the caller extracts it
                    // into Ls.
                    File.Copy(inputfile, Zipfile);

                    FileType = kvp.Key;
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// 保存商务标文件
        /// </summary>
        private void SaveSWBfile()
        {
            if (treeView_SeeStructure.SelectedNode != null)
            {
                // Re-reads the seal only when the selected node is the first among its siblings,
                // where the seal page is expected to be on screen.
                if (treeView_SeeStructure.SelectedNode.Index == 0)
                {
                    DoJs();//保证保存时签章信息是正确的
                }
            }

            if (!IsSealed)
            {
                MessageBox.Show("您还没有进行签章");
                return;
            }
            string tempUnZipDirectory = this.CurrentEXEDirectory + "/Ls";

            if (IsReadSWBFile)
            {
                // For a package, the page on screen is snapshotted again into Fm.html when the
                // first node is selected.
                if (treeView_SeeStructure.SelectedNode.Index == 0)
                {
                    String outerHTML = webBrowser_show.Document.GetElementsByTagName("HTML")[0].OuterHtml;

                    File.WriteAllText(this.CurrentEXEDirectory + HTMLNAME, outerHTML, System.Text.Encoding.UTF8);

                }
            }
            else
            {
                // For a bare XML input, Ls is created as an empty staging folder for the archive.
                if (!Directory.Exists(tempUnZipDirectory))
                {
                    Directory.CreateDirectory(tempUnZipDirectory);
                }

            }

            string tempXmlFile = tempUnZipDirectory + XMLNAME;

            // The XML goes through the copy beside the executable; for a package, inputXMLpath
            // already is Ls/Swb.xml, and the overwrite flags let the copy land back on it.
            File.Copy(inputXMLpath, CurrentEXEDirectory + XMLNAME, true);
            File.Copy(CurrentEXEDirectory + XMLNAME, tempXmlFile, true);

            string SourceHtmlPath = CurrentEXEDirectory + HTMLNAME;
            string tempHtmlPath = tempUnZipDirectory + HTMLNAME;
            // Fm.html must already exist at this point, written by DoJs or copied on load; the
            // staging folder then holds exactly the XML and the page.
            File.Copy(SourceHtmlPath, tempHtmlPath, true);

            string FilePath = null;
            // A loaded package is overwritten in place; the old file is deleted first so the
            // archive is written fresh.
            if (SaveBtn.Text == "保存")
            {
                FilePath = SaveSWBPath;
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }

            }
            else
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.ShowDialog();
                // FileName is empty when the dialog is cancelled.
                if (dialog.FileName == "")
                {
                    return;
                }
                foreach (KeyValuePair<string, string> kvp in FileSaveType)
                {
                    if (FileType == kvp.Key)
                    {
                        // Whatever extension the user typed is replaced by the one mapped from
                        // FileType; e.g. "bid.txt" for 投标报价清单 becomes "bid.sllt" in the same
                        // folder.
                        FilePath = Path.GetDirectoryName(dialog.FileName) + "/" + Path.GetFileNameWithoutExtension(dialog.FileName) + kvp.Value;
                    }
                }

            }
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }

            // The staging folder is handed to ZipMethod.CompressionFile with the target path, and
            // IsSaved is set only after that call returns.
            ZipMethod.CompressionFile(tempUnZipDirectory, FilePath);
            IsSaved = true;

            MessageBox.Show("保存成功", "保存", MessageBoxButtons.OK);

        }

        /// <summary>
        /// 保存为商务标文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 存为商务标文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Only asks for confirmation when the current seal has already been saved; otherwise
            // it saves directly.
            if (IsSaved)
            {
                DialogResult result = MessageBox.Show("您已经保存了，是否要重新保存？", "标题", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    SaveSWBfile();
                }
            }
            else
            {
                SaveSWBfile();
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        private void DeleteFiles()
        {

            // File.Delete does nothing for a missing file, so these calls cover a partly created
            // set of files; the directory needs an existence check because Directory.Delete throws
            // when it is missing.
            File.Delete(this.CurrentEXEDirectory + @"/OK.html");
            File.Delete(this.CurrentEXEDirectory + @"/XslUseFile.xml");
            File.Delete(this.CurrentEXEDirectory + HTMLNAME);
            File.Delete(this.CurrentEXEDirectory + XMLNAME);

            if (Directory.Exists(this.CurrentEXEDirectory + @"/Ls"))
            {
                Directory.Delete(this.CurrentEXEDirectory + @"/Ls", true);
            }
            File.Delete(CurrentEXEDirectory + "/Ls.zip");
        }
        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Refreshes the seal state from the page on screen so that a seal placed just before
            // closing is not missed.
            if (treeView_SeeStructure.SelectedNode != null)
            {
                if (treeView_SeeStructure.SelectedNode.Index == 0)
                {
                    DoJs();//调用JS函数
                }
            }


            if (IsSealed)
            {
                if (IsSaved)
                {

                }
                else
                {
                    // Yes closes without saving, No saves first and then closes, and Cancel keeps
                    // the form open.
                    DialogResult result = MessageBox.Show("您确定不保存？", "标题", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.No)
                    {
                        SaveSWBfile();
                    }

                    if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }

                }

            }
            // Temporary files are removed on every close that is not cancelled.
            DeleteFiles();
        }


        /// <summary>
        /// 退出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Application.Exit raises FormClosing, so the unsaved-seal prompt still applies.
            Application.Exit();
        }

        private void SetMenu()
        {


        }

        /// <summary>
        /// 阻止节点默认事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_SeeStructure_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Selections not made by the user report Unknown, e.g. the tree selecting its first
            // node by itself, and are cancelled so no render is triggered.
            if (e.Action == TreeViewAction.Unknown)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 主菜单函数
        /// </summary>
        /// <param name="OnlyVersion"></param>
        private void SetMenu(bool OnlyVersion)
        {
            // The first two menu items (文件 and the save button) are permanent; everything after
            // them is removed and rebuilt, so repeated calls never duplicate items.
            if (OnlyVersion)
            {

                while (this.menuStrip1.Items.Count > 2)
                {
                    this.menuStrip1.Items.RemoveAt(2);
                }
                ToolStripMenuItem versionItem = new ToolStripMenuItem("版本信息");
                versionItem.Font = menuStrip1.Items[0].Font;
                this.menuStrip1.Items.Add(versionItem);
                versionItem.Click += new EventHandler(this.Version);
            }
            else
            {


                while (this.menuStrip1.Items.Count > 2)
                {
                    this.menuStrip1.Items.RemoveAt(2);
                }
                // Only packages get this item; it copies the XML extracted from the package.
                ToolStripMenuItem saveXmlItem = new ToolStripMenuItem("另存为xml文件");
                saveXmlItem.Font = menuStrip1.Items[0].Font;
                this.menuStrip1.Items.Add(saveXmlItem);



                saveXmlItem.Click += new EventHandler(this.SaveXml);



                ToolStripMenuItem versionItem = new ToolStripMenuItem("版本信息");
                versionItem.Font = menuStrip1.Items[0].Font;
                this.menuStrip1.Items.Add(versionItem);
                versionItem.Click += new EventHandler(this.Version);
            }
        }

        /// <summary>
        /// 另存为XML
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveXml(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "存储类型(*.xml)|*.xml";

            dialog.ShowDialog();
            if (dialog.FileName == "")
            {
                return;
            }

            // Overwrites an existing target file, and copies the XML as it was loaded, without the
            // tree pruning.
            File.Copy(inputXMLpath,dialog.FileName, true);
            MessageBox.Show(Path.GetFileName(dialog.FileName)+"保存成功！");

        }

        /// <summary>
        /// 版本信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Version(object sender, EventArgs e)
        {

            MessageBox.Show("当前版本：2.1.0", "版本信息");
        }

        private delegate void SetPicture();

    }
}

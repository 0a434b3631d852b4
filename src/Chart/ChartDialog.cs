/*
 * A Windows Forms dialog that draws a C1Chart from DataTables in one of two modes. In the ordinary
 * mode, SetupData turns the selected entries of the RowsTitle and ColumnTitle tables into axis
 * labels and series, reading each value from DataSource by row index and column name. The toolbar
 * switches 3D, prints, closes, or opens an ItemDialog whose accepted result rebuilds the chart
 * through SetupData. Setting ChartType to 4 selects a radar mode instead: RadarInitialize plots
 * one point per DataSource row, and the check box swaps the angle labels between type groups and
 * item names with values. ChartDialog_Load reads the properties to pick the mode, so they must be
 * set before the form is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;


namespace ZENLEREX.Win.Chart
{
	/// 用于设置统计图形的LOOK状态，Top、Left和Size最好不要手工该写，而应使用窗体拖动改变

	public class ChartDialog :Form 
	{

		#region Controls
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		/// <summary>
		/// Supplies the toolbar images by ImageIndex: 0 print, 3 item, 4 3D, 2 exit.
		/// </summary>
		public System.Windows.Forms.ImageList imageListBase;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cChartType;
		private C1.Win.C1Chart.C1Chart cChart;
		private System.Windows.Forms.ToolBarButton Button3D;
		private System.Windows.Forms.ToolBar tMainToolBar;
		private System.Windows.Forms.ToolBarButton ButtonExit;
		private System.Windows.Forms.ToolBarButton ButtonPrint;
		private System.Windows.Forms.ToolBarButton ButtonItem;
		private System.Windows.Forms.CheckBox ShowItemName;

		#endregion 
		private System.ComponentModel.IContainer components;

		#region Constructor
		public ChartDialog()
		{
			InitializeComponent();
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartDialog));
			this.cChart = new C1.Win.C1Chart.C1Chart();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ShowItemName = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cChartType = new System.Windows.Forms.ComboBox();
			this.tMainToolBar = new System.Windows.Forms.ToolBar();
			this.ButtonPrint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.ButtonItem = new System.Windows.Forms.ToolBarButton();
			this.Button3D = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.ButtonExit = new System.Windows.Forms.ToolBarButton();
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.cChart)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cChart
			// 
			this.cChart.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.cChart.DataSource = null;
			this.cChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cChart.Location = new System.Drawing.Point(0, 42);
			this.cChart.Name = "cChart";
			this.cChart.Size = new System.Drawing.Size(750, 478);
			this.cChart.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.ShowItemName);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.cChartType);
			this.panel1.Controls.Add(this.tMainToolBar);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(750, 42);
			this.panel1.TabIndex = 1;
			// 
			// ShowItemName
			// 
			this.ShowItemName.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			this.ShowItemName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ShowItemName.Location = new System.Drawing.Point(328, 12);
			this.ShowItemName.Name = "ShowItemName";
			this.ShowItemName.Size = new System.Drawing.Size(104, 18);
			this.ShowItemName.TabIndex = 3;
			this.ShowItemName.Text = "显示项目名称";
			this.ShowItemName.Visible = false;
			this.ShowItemName.CheckedChanged += new System.EventHandler(this.ShowItemName_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(550, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 17);
			this.label1.TabIndex = 2;
			this.label1.Text = "图形类型:";
			// 
			// cChartType
			// 
			this.cChartType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cChartType.Items.AddRange(new object[] {
															"线形图",
															"条形图",
															"饼形图",
															"区域图"});
			this.cChartType.Location = new System.Drawing.Point(614, 11);
			this.cChartType.Name = "cChartType";
			this.cChartType.Size = new System.Drawing.Size(120, 20);
			this.cChartType.TabIndex = 1;
			this.cChartType.SelectedIndexChanged += new System.EventHandler(this.cChartType_SelectedIndexChanged);
			// 
			// tMainToolBar
			// 
			this.tMainToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tMainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.ButtonPrint,
																							this.toolBarButton2,
																							this.ButtonItem,
																							this.Button3D,
																							this.toolBarButton6,
																							this.ButtonExit});
			this.tMainToolBar.Divider = false;
			this.tMainToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.tMainToolBar.DropDownArrows = true;
			this.tMainToolBar.ImageList = this.imageListBase;
			this.tMainToolBar.Location = new System.Drawing.Point(8, 0);
			this.tMainToolBar.Name = "tMainToolBar";
			this.tMainToolBar.ShowToolTips = true;
			this.tMainToolBar.Size = new System.Drawing.Size(744, 43);
			this.tMainToolBar.TabIndex = 0;
			this.tMainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tMainToolBar_ButtonClick);
			// 
			// ButtonPrint
			// 
			this.ButtonPrint.ImageIndex = 0;
			this.ButtonPrint.Text = "打印";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// ButtonItem
			// 
			this.ButtonItem.ImageIndex = 3;
			this.ButtonItem.Text = "项目";
			// 
			// Button3D
			// 
			this.Button3D.ImageIndex = 4;
			this.Button3D.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.Button3D.Text = "3D";
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// ButtonExit
			// 
			this.ButtonExit.ImageIndex = 2;
			this.ButtonExit.Text = "退出";
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// ChartDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(750, 520);
			this.Controls.Add(this.cChart);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ChartDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ChartDialog";
			this.Load += new System.EventHandler(this.ChartDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.cChart)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region 属性定义
		/// <summary>
		/// Each row needs "Key", "Name" and "Select" columns; Key is a DataSource column name, and
		/// Select text must parse as a bool or SetupData throws.
		/// </summary>
		private System.Data.DataTable _ColumnTitle;
		/// <summary>
		/// 列标题Table
		/// </summary>
		[Description("列标题")]
		[Category("数据")]
		[Browsable(true)]
		public System.Data.DataTable ColumnTitle
		{
			get{return _ColumnTitle;}
			set{_ColumnTitle = value;}
		}

		/// <summary>
		/// Same columns as ColumnTitle, but Key must parse as an int because SetupData uses it as a
		/// row index into DataSource.
		/// </summary>
		private System.Data.DataTable _RowsTitle;
		/// <summary>
		/// 行标题Table
		/// </summary>
		[Browsable(true)]
		[Description("行标题")]
		[Category("数据")]
		public System.Data.DataTable RowsTitle
		{
			get{return _RowsTitle;}
			set{_RowsTitle = value;}
		}

		/// <summary>
		/// True makes each selected column a series and each selected row an X position; false
		/// swaps the two roles. ItemDialog can change it.
		/// </summary>
		private bool _StatType = true;
		/// <summary>
		/// 统计类型 true为列 false为行;默认为列
		/// </summary>
		[Category("数据")]
		[Browsable(true)]
		[Description("统计类型")]
		public bool StatType
		{
			get{return _StatType;}
			set{_StatType = value;}
		}

		/// <summary>
		/// In the ordinary mode it is read as Rows[row Key][column Key]; in radar mode it is read
		/// row by row through the three field-name properties.
		/// </summary>
		private System.Data.DataTable _DataSource;
		/// <summary>
		/// 统计数据来源，一定要按行标题和列标题的.Key排列顺序
		/// </summary>
		[Browsable(true)]
		[Description("数据来源")]
		[Category("数据")]
		public System.Data.DataTable DataSource
		{
			get{return _DataSource;}
			set{_DataSource = value;}
		}

		private int _ChartType = 0;
		/// <summary>
		/// 图形类型，线形图 条形图 饼状图 区域图 雷达图
		/// </summary>
		[Description("图形类型")]
		[Browsable(true)]
		[Category("设计")]
		public int ChartType 
		{
			get{ return _ChartType;}
			set
			{ 
				// Values outside 0 to 4 are dropped without error and the previous type stays.
				if(value>-1 && value<5)
					_ChartType = value;
				// Radar mode changes the controls at once: a fifth combo item is added and
				// selected, and type switching, the item dialog and 3D are disabled.
				if(value == 4)
				{
					this.cChartType.Items.Add("雷达图");
					this.cChartType.SelectedIndex = 4;
					this.cChartType.Enabled = false;
					this.ButtonItem.Enabled = false;
					this.Button3D.Enabled = false;
					// 在默认的情况下，C1Chart半径轴从0隔点为负值
					// 修改第一个点的值为0，即为线型图的起点
					this.cChart.ChartArea.AxisY.Min = 0;
					// The item-name check box is only made visible in radar mode.
					this.ShowItemName.Visible = true;
				}
			}
		}

		/// <summary>
		/// Consecutive rows with the same value in this field share one angle label, placed at the
		/// first row of the run.
		/// </summary>
		private string _ItemTypeFieldName = string.Empty;
		/// <summary>
		/// 项目类型字段名称、雷达图时使用
		/// </summary>
		[Description("项目类型字段名称、雷达图时使用")]
		[Category("设计")]
		[Browsable(true)]
		public string ItemTypeFieldName 
		{
			get{ return _ItemTypeFieldName;}
			set {_ItemTypeFieldName = value;}
		}

		private string _ItemFieldName = string.Empty;
		/// <summary>
		/// 项目字段名称、雷达图时使用
		/// </summary>
		[Category("设计")]
		[Browsable(true)]
		[Description("项目字段名称、雷达图时使用")]
		public string ItemFieldName 
		{
			get{ return _ItemFieldName;}
			set {_ItemFieldName = value;}
		}

		private string _ValueFieldName = string.Empty;
		/// <summary>
		/// 值字段名称、雷达图时使用
		/// </summary>
		[Browsable(true)]
		[Description("值字段名称、雷达图时使用")]
		[Category("设计")]
		public string ValueFieldName 
		{
			get{ return _ValueFieldName;}
			set {_ValueFieldName = value;}
		}
		#endregion
		#region 事件响应
		/// <summary>
		/// The indexes follow the four combo items from InitializeComponent: line, bar, pie, area.
		/// Index 4 (radar) matches no case, so the radar type set in RadarInitialize stays.
		/// </summary>
		private void cChartType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.cChartType.SelectedIndex)
			{
				case 0:
				{
					this.cChart.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
					break;
				}
				case 1:
				{
					this.cChart.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;
					break;
				}
				case 2:
				{
					this.cChart.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Pie;
					break;
				}
				case 3:
				{
					this.cChart.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Area;
					break;
				}
			}
		}

		/// <summary>
		/// Applies the shared header and area styling, then branches on ChartType. The header text
		/// comes from the form's Text, so callers set Text before showing the form.
		/// </summary>
		private void ChartDialog_Load(object sender, System.EventArgs e)
		{
			System.Drawing.FontStyle lFontStyle = System.Drawing.FontStyle.Bold;
			System.Drawing.Font lFont = new System.Drawing.Font("宋体",12f,lFontStyle);
			this.cChart.Header.Text = this.Text;
			this.cChart.Header.Style.Font = lFont;
			this.cChart.ChartArea.Style.BackColor = Color.FromArgb(213,217,231);
			this.cChart.ChartArea.Style.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Raised;
			this.cChart.ChartArea.Style.Border.Color = System.Drawing.Color.FromArgb(125,145,175); 
			this.cChart.UseAntiAlias = true;
 
			// Radar mode returns early, skipping the combo selection and SetupData, so the title
			// tables are not needed there.
			if(this.ChartType == 4)
			{
				RadarInitialize();
				return;
			}
			// The combo starts with no selection, so this assignment raises SelectedIndexChanged,
			// and that handler applies the chart type.
			this.cChartType.SelectedIndex = ChartType;
 
			// 3D starts off to match the unpushed Button3D; the depth, elevation and rotation only
			// show once the button turns 3D on.
			this.cChart.ChartGroups.Group0.Use3D = false;
			this.cChart.ChartArea.PlotArea.View3D.Depth = 20;
			this.cChart.ChartArea.PlotArea.View3D.Elevation = 45;
			this.cChart.ChartArea.PlotArea.View3D.Rotation = 45;
			this.cChart.ChartArea.AxisY.GridMajor.AutoSpace = true;
			this.cChart.ChartArea.AxisY.GridMajor.Color = System.Drawing.Color.FromArgb(125,145,175); 
			this.cChart.ChartArea.AxisY.GridMajor.Pattern = C1.Win.C1Chart.LinePatternEnum.Dash;
			this.cChart.ChartArea.AxisY.GridMajor.Visible = true;
			this.cChart.ChartArea.PlotArea.Boxed = true;
			this.cChart.Legend.Visible = true;
			this.cChart.Legend.Style.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Raised;
			this.cChart.Legend.Style.Border.Color = System.Drawing.Color.FromArgb(125,145,175); 

			this.cChart.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;


			// SetupData requires both RowsTitle and ColumnTitle to be set.
			SetupData();
		}

		private void tMainToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by reference. The 3D state follows the toggle's Pushed state
			// after the click.
			if(e.Button.Equals(this.Button3D))
			{
				if(this.Button3D.Pushed)
					this.cChart.ChartGroups.Group0.Use3D = true;
				else
					this.cChart.ChartGroups.Group0.Use3D = false;
			}
			else if(e.Button.Equals(this.ButtonExit))
				this.Close();
			else if(e.Button.Equals(this.ButtonPrint))
				this.cChart.PrintChart();
			else if(e.Button.Equals(this.ButtonItem))
			{
				// The dialog receives the same table objects. Only when Result is true is StatType
				// copied back; SetupData then re-reads the Select flags from these tables.
				ItemDialog lForm = new ItemDialog();
				lForm.ColumnTitle = this.ColumnTitle;
				lForm.RowsTitle = this.RowsTitle;
				lForm.StatType = this.StatType;
				lForm.ShowDialog();
				if(lForm.Result == true)
				{
					this.StatType = lForm.StatType;
					SetupData();
				}
				// Forms shown with ShowDialog are not disposed when they close, so this call
				// releases the dialog.
				lForm.Dispose();
			}
		}

		#endregion
		#region 内部功能函数
		/// <summary>
		/// Filled by RadarInitialize with 0 to count-1. ShowItemName_CheckedChanged reuses it for
		/// label positions, so it only works after radar initialization.
		/// </summary>
		int[] RadarX;							// x轴采样序列
		void RadarInitialize()
		{
			C1.Win.C1Chart.Area area = this.cChart.ChartArea;				// 主区域
			C1.Win.C1Chart.PlotArea plotArea = area.PlotArea;		// 绘图区域

			plotArea.BackColor = Color.AntiqueWhite;

			C1.Win.C1Chart.Axis axisX = area.AxisX;				// X轴
			axisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;
			axisX.Font = new System.Drawing.Font("Arial", 9);
			axisX.Reversed = true;		// 反转X轴
			axisX.Thickness = 0;		// 使X轴不可见
			axisX.GridMajor.Color = Color.Black;
			axisX.GridMajor.Pattern = C1.Win.C1Chart.LinePatternEnum.Dash;
			axisX.GridMajor.Visible = true;

			C1.Win.C1Chart.Axis axisY = area.AxisY;				// Y轴
			axisY.GridMajor.Color = Color.Black;
			axisY.GridMajor.Pattern = C1.Win.C1Chart.LinePatternEnum.Dot;
			axisY.GridMajor.Visible = true;

			axisY.Compass = C1.Win.C1Chart.CompassEnum.Radar;   // 雷达类型面板

			C1.Win.C1Chart.ChartGroup group0 = cChart.ChartGroups[0];		// 组
			group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Radar;

			// With a null DataSource the radar axes are still styled, but no series is added.
			if(this.DataSource != null)
			{
				int i = this.DataSource.Rows.Count;		// 记录集数量	
				RadarX = new int[i];
				float[] RadarY = new float[i];
				int n = 0;
				foreach(DataRow lrow in this.DataSource.Rows)
				{
					RadarX[n] = n;
					// Blank values are plotted as 0; any other text goes through float.Parse,
					// which throws on non-numeric text.
					if(lrow[this.ValueFieldName].ToString().Trim() == string.Empty)
						RadarY[n] = 0;
					else
						RadarY[n] = float.Parse(lrow[this.ValueFieldName].ToString());
					n++;
				}
				C1.Win.C1Chart.ChartDataSeriesCollection cv =	group0.ChartData.SeriesList;
				cv.Clear();
				C1.Win.C1Chart.ChartDataSeries cds = cv.AddNewSeries();
				cds.X.CopyDataIn(RadarX);
				cds.Y.CopyDataIn(RadarY);
				cds.LineStyle.Color = Color.Orange;

				// 设置刻度标题
				n = 0;
				// With types A, A, B, A, labels go to positions 0 "A", 2 "B" and 3 "A".
				C1.Win.C1Chart.ValueLabelsCollection c2 = axisX.ValueLabels;
				string _Type = string.Empty;
				foreach(DataRow lrow in this.DataSource.Rows)
				{
					if(_Type != lrow[this.ItemTypeFieldName].ToString())
					{
						c2.Add(RadarX[n],lrow[this.ItemTypeFieldName].ToString());
						_Type = lrow[this.ItemTypeFieldName].ToString();
					}
					n++;
				}
			}
		}

		/// <summary>
		/// Rebuilds the ordinary chart in two passes. The first pass clears old labels and series,
		/// then places one X label at 1..n for each selected title on the X side. The second pass
		/// adds one series per selected title on the other side, each holding n values.
		/// </summary>
		void SetupData()
		{
			// 清除上一部分原来的遗留数据
			this.cChart.ChartArea.AxisX.ValueLabels.Clear();	
			this.cChart.ChartGroups.Group0.ChartData.SeriesList.Clear();
			int n = 0;
			// For example, with StatType true and RowsTitle Select flags true, false, true, the
			// two selected rows get labels at 1 and 2, and n becomes 2.
			if(this.StatType)
			{
				foreach(System.Data.DataRow lRow in this.RowsTitle.Rows)
				{
					string lName = lRow["Name"].ToString();
					bool IsSelect = bool.Parse(lRow["Select"].ToString());	
					if(IsSelect)
					{
						n++;
						C1.Win.C1Chart.ValueLabel vl = this.cChart.ChartArea.AxisX.ValueLabels.AddNewLabel();
						vl.NumericValue = n;
						vl.Text = lName;
					}
				}
			}
			else
			{
				foreach(System.Data.DataRow lRow in this.ColumnTitle.Rows)
				{
					string lName = lRow["Name"].ToString();
					bool IsSelect = bool.Parse(lRow["Select"].ToString());	
					if(IsSelect)
					{
						n++;
						C1.Win.C1Chart.ValueLabel vl = this.cChart.ChartArea.AxisX.ValueLabels.AddNewLabel();
						vl.NumericValue = n;
						vl.Text = lName;
					}
				}
			}
			// lData is refilled for each series. The inner loops walk the same table with the same
			// Select filter as the first pass, so y ends at exactly n.
			decimal[] lData = new Decimal[n];
			decimal[] lArray = new Decimal[n];
			for (int i=0;i<n;i++)
			{
				lArray[i] = i+1;
			}
			// With more than five labels the X annotations are turned 30 degrees.
			if(n > 5)
				cChart.ChartArea.AxisX.AnnotationRotation = 30;
			else
				cChart.ChartArea.AxisX.AnnotationRotation = 0;
			if(this.StatType)
			{
				int m = 0;
				foreach(DataRow lRow in this.ColumnTitle.Rows)
				{
					string lKey = lRow["Key"].ToString();
					string lName = lRow["Name"].ToString();
					bool IsSelect = bool.Parse(lRow["Select"].ToString());	
					if(IsSelect)
					{
						int y = 0;
						foreach(DataRow lRow1 in this.RowsTitle.Rows)
						{
							// Parsing Key sits outside the try, so a non-integer Key throws.
							// Inside the try, a missing column, an out-of-range row index or
							// DBNull all become 0.
							int iType = int.Parse(lRow1["Key"].ToString());
							bool IsSelect1 = bool.Parse(lRow1["Select"].ToString());
							if(IsSelect1)
							{
								try
								{
									lData[y] = System.Convert.ToDecimal(this.DataSource.Rows[iType][lKey]);
								}
								catch
								{
									lData[y] = 0;
								}
								y++;
							}
						}
						C1.Win.C1Chart.ChartDataSeries cds = new C1.Win.C1Chart.ChartDataSeries();
						cds.X.CopyDataIn(lArray);
						cds.Y.CopyDataIn(lData);
						this.cChart.ChartGroups.Group0.ChartData.SeriesList.Add(cds);
						// m counts only the series added so far, so it indexes the series just
						// added and gives it the title's Name.
						this.cChart.ChartGroups.Group0.ChartData[m].Label = lName;
						m++;
					}
				}
			}
			else
			{
				int m = 0;
				foreach(DataRow lRow in this.RowsTitle.Rows)
				{
					// In this branch each selected row becomes a series, and the selected columns
					// give its X positions.
					int iType = int.Parse(lRow["Key"].ToString());
					string lName = lRow["Name"].ToString();
					bool IsSelect = bool.Parse(lRow["Select"].ToString());	
					if(IsSelect)
					{
						int y = 0;
						foreach(DataRow lRow1 in this.ColumnTitle.Rows)
						{
							string lKey = lRow1["Key"].ToString();
							bool IsSelect1 = bool.Parse(lRow1["Select"].ToString());
							if(IsSelect1)
							{
								try
								{
									lData[y] = System.Convert.ToDecimal(this.DataSource.Rows[iType][lKey]);
								}
								catch
								{
									lData[y] = 0;
								}
								y++;
							}
						}
						C1.Win.C1Chart.ChartDataSeries cds = new C1.Win.C1Chart.ChartDataSeries();
						cds.X.CopyDataIn(lArray);
						cds.Y.CopyDataIn(lData);
						this.cChart.ChartGroups.Group0.ChartData.SeriesList.Add(cds);
						this.cChart.ChartGroups.Group0.ChartData[m].Label = lName;

						m++;
						
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the radar angle labels. It needs DataSource and the RadarX filled by
		/// RadarInitialize, so it only works after the form has loaded in radar mode.
		/// </summary>
		private void ShowItemName_CheckedChanged(object sender, System.EventArgs e)
		{
			// 删除坐标轴上的文字
			C1.Win.C1Chart.Area area = this.cChart.ChartArea;
			C1.Win.C1Chart.Axis x = area.AxisX;
			C1.Win.C1Chart.ValueLabelsCollection cv = x.ValueLabels;			
			int n = cv.Count;
			// i stays 0 and n counts down; the loop removes the item at index 0 until all labels
			// that existed at entry are gone.
			for (int i=0;i<n;n--)
			{
				cv.RemoveAt(i);
			}
			int j = 0;
			// Unchecked restores the type-group labels built the same way as in RadarInitialize;
			// checked gives one label per row.
			if(!this.ShowItemName.Checked)
			{
				// 脱离value而自定义显示
				// 设置刻度标题
				string _Type = string.Empty;
				foreach(DataRow lrow in this.DataSource.Rows)
				{
					if(_Type != lrow[this.ItemTypeFieldName].ToString())
					{
						cv.Add(RadarX[j],lrow[this.ItemTypeFieldName].ToString());
						_Type = lrow[this.ItemTypeFieldName].ToString();
					}
					j++;
				}
			}
			else
			{
				foreach(DataRow lrow in this.DataSource.Rows)
				{
					// The value is shown with four decimals, for example 3.5 becomes "(3.5000)". Blank
					// values show as 0, as RadarInitialize plots them.
					string _ItemName = lrow[this.ItemFieldName].ToString().Trim() + "(" + (lrow[this.ValueFieldName].ToString().Trim() == string.Empty ? 0m : System.Convert.ToDecimal(lrow[this.ValueFieldName])).ToString("#0.0000") + ")";
					cv.Add(RadarX[j],_ItemName);
					j++;
				}
			}
		}
		#endregion
	}
}

/*
 * Lets the user tick which row and column titles to chart and choose between charting by column or
 * by row, then writes the choices back into the caller's own title tables. The caller sets
 * RowsTitle and ColumnTitle before showing the dialog. The Load handler fills the two check lists
 * from each table's Name and Select values in row order, and OK writes each item's check state
 * back to the row at the same index. After the dialog closes, Result and StatType tell the caller
 * whether OK was pressed and which direction was chosen; Cancel leaves the tables untouched.
 */
using System;
using System.Data;
using System.Windows.Forms;


namespace ZENLEREX.Win.Chart
{
	/// 选择统计图形的行、列项目及统计类型，确定时写回各标题行的Select

	public class ItemDialog :Form 
	{

		#region Controls
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckedListBox cRows;
		private System.Windows.Forms.CheckedListBox cColumns;
		private System.Windows.Forms.RadioButton rByColumn;
		private System.Windows.Forms.RadioButton rByRow;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
		#endregion 

		#region Constructor
		public ItemDialog()
		{
			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cRows = new System.Windows.Forms.CheckedListBox();
			this.cColumns = new System.Windows.Forms.CheckedListBox();
			this.rByColumn = new System.Windows.Forms.RadioButton();
			this.rByRow = new System.Windows.Forms.RadioButton();
			this.bOK = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 18);
			this.label1.Text = "行项目:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(184, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 18);
			this.label2.Text = "列项目:";
			// 
			// cRows
			// 
			this.cRows.CheckOnClick = true;
			this.cRows.Location = new System.Drawing.Point(12, 30);
			this.cRows.Name = "cRows";
			this.cRows.Size = new System.Drawing.Size(160, 200);
			this.cRows.TabIndex = 0;
			// 
			// cColumns
			// 
			this.cColumns.CheckOnClick = true;
			this.cColumns.Location = new System.Drawing.Point(184, 30);
			this.cColumns.Name = "cColumns";
			this.cColumns.Size = new System.Drawing.Size(160, 200);
			this.cColumns.TabIndex = 1;
			// 
			// rByColumn
			// 
			this.rByColumn.Location = new System.Drawing.Point(12, 240);
			this.rByColumn.Name = "rByColumn";
			this.rByColumn.Size = new System.Drawing.Size(70, 20);
			this.rByColumn.TabIndex = 2;
			this.rByColumn.Text = "按列";
			// 
			// rByRow
			// 
			this.rByRow.Location = new System.Drawing.Point(90, 240);
			this.rByRow.Name = "rByRow";
			this.rByRow.Size = new System.Drawing.Size(70, 20);
			this.rByRow.TabIndex = 3;
			this.rByRow.Text = "按行";
			// 
			// bOK
			// 
			this.bOK.Location = new System.Drawing.Point(184, 270);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(75, 24);
			this.bOK.TabIndex = 4;
			this.bOK.Text = "确定";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(269, 270);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 24);
			this.bCancel.TabIndex = 5;
			this.bCancel.Text = "取消";
			this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
			// 
			// ItemDialog
			// 
			this.AcceptButton = this.bOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(356, 306);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cRows);
			this.Controls.Add(this.cColumns);
			this.Controls.Add(this.rByColumn);
			this.Controls.Add(this.rByRow);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ItemDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "项目";
			this.Load += new System.EventHandler(this.ItemDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region 属性定义
		private System.Data.DataTable _ColumnTitle;
		/// <summary>
		/// 列标题Table，列Key、Name、Select
		/// </summary>
		public System.Data.DataTable ColumnTitle
		{
			get{return _ColumnTitle;}
			set{_ColumnTitle = value;}
		}

		private System.Data.DataTable _RowsTitle;
		/// <summary>
		/// 行标题Table，列Key、Name、Select
		/// </summary>
		public System.Data.DataTable RowsTitle
		{
			get{return _RowsTitle;}
			set{_RowsTitle = value;}
		}

		private bool _StatType = true;
		/// <summary>
		/// 统计类型 true为列 false为行
		/// </summary>
		public bool StatType
		{
			get{return _StatType;}
			set{_StatType = value;}
		}

		private bool _Result = false;
		/// <summary>
		/// 按确定退出时为true
		/// </summary>
		public bool Result
		{
			get{return _Result;}
		}
		#endregion

		#region 事件响应
		private void ItemDialog_Load(object sender, System.EventArgs e)
		{
			// bool.Parse needs the Select text to read True or False; a DBNull cell gives an empty
			// string and throws at load, as does a null table.
			foreach(System.Data.DataRow lRow in this.RowsTitle.Rows)
				this.cRows.Items.Add(lRow["Name"].ToString(),bool.Parse(lRow["Select"].ToString()));
			foreach(System.Data.DataRow lRow in this.ColumnTitle.Rows)
				this.cColumns.Items.Add(lRow["Name"].ToString(),bool.Parse(lRow["Select"].ToString()));
			this.rByColumn.Checked = this.StatType;
			this.rByRow.Checked = !this.StatType;
		}

		private void bOK_Click(object sender, System.EventArgs e)
		{
			// Writing back by index depends on each list having been filled from the same table in
			// row order, so the tables must keep their row counts while the dialog is open.
			for(int i=0;i<this.RowsTitle.Rows.Count;i++)
				this.RowsTitle.Rows[i]["Select"] = this.cRows.GetItemChecked(i);
			for(int i=0;i<this.ColumnTitle.Rows.Count;i++)
				this.ColumnTitle.Rows[i]["Select"] = this.cColumns.GetItemChecked(i);
			this.StatType = this.rByColumn.Checked;
			this._Result = true;
			// Neither button sets DialogResult, so ShowDialog returns Cancel either way; callers
			// must read Result to tell OK from Cancel.
			this.Close();
		}

		private void bCancel_Click(object sender, System.EventArgs e)
		{
			this._Result = false;
			this.Close();
		}
		#endregion
	}
}

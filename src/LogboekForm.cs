/*
 * Shows the log entries of one object in a read-only grid. The constructor opens the ODBC
 * connection through VastgoedData and parses the object id. The Load handler fills the binding
 * source with the query result and labels the columns. FormClosed closes the connection again, so
 * the connection stays open for the whole life of the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYTETEC
{
	public class LogboekForm : Form
	{
		private readonly Guid _objectId;
		private readonly VastgoedData _Data;

		/// <summary>
		/// pi_objectId must be a Guid string, and any parse failure leaves _objectId as Guid.Empty.
		/// When the connection fails, only a message is shown and _objectId keeps its default,
		/// Guid.Empty.
		/// </summary>
		public LogboekForm(string pi_sConnectionString, string pi_objectId)
		{
			InitializeComponent();

			_Data = new VastgoedData();
			if (_Data.OpenConnection(pi_sConnectionString))
			{
				try
				{
					_objectId = Guid.Parse(pi_objectId);
				}
				catch
				{
					_objectId = Guid.Empty;
				}
			}
			else
				MessageBox.Show("Kan geen verbinding maken met de database.", "OpenConnection", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void frmLogboek_Load(object sender, EventArgs e)
		{
			// The designer sets AutoGenerateColumns to false; turning it on here lets the
			// rebinding below create one column per selected field.
			dataGridView1.AutoGenerateColumns = true;

			if (_Data.GetLogboekData(_objectId, ref logboekDataBindingSource))
			{
				// Mono's DataGridView does not follow a new DataSource of its BindingSource, so the
				// grid is bound again to generate the columns.
				dataGridView1.DataSource = null;
				dataGridView1.DataSource = logboekDataBindingSource;

				// The sixteen headers follow the column order of the SELECT in GetLogboekData,
				// from datumtijd at index 0 to vestiging at index 15; ++i starting at -1 makes the
				// first index 0.
				short i = -1;
				dataGridView1.Columns[++i].HeaderText = "Datum";
				dataGridView1.Columns[++i].HeaderText = "Gebruiker";
				dataGridView1.Columns[++i].HeaderText = "Actie";
				dataGridView1.Columns[++i].HeaderText = "Opmerking";
				dataGridView1.Columns[++i].HeaderText = "Deelvoorraad";
				dataGridView1.Columns[++i].HeaderText = "Eenheid";
				dataGridView1.Columns[++i].HeaderText = "Object";
				dataGridView1.Columns[++i].HeaderText = "Straat";
				dataGridView1.Columns[++i].HeaderText = "Huisnr";
				dataGridView1.Columns[++i].HeaderText = "Toev.";
				dataGridView1.Columns[++i].HeaderText = "Volgnr.";
				dataGridView1.Columns[++i].HeaderText = "Postcode";
				dataGridView1.Columns[++i].HeaderText = "Plaats";
				dataGridView1.Columns[++i].HeaderText = "Complex";
				dataGridView1.Columns[++i].HeaderText = "Wijk";
				dataGridView1.Columns[++i].HeaderText = "Vestiging";
			}
		}

		private void LogboekForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			_Data.CloseConnection();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.logboekDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logboekDataBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.DataSource = this.logboekDataBindingSource;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.Size = new System.Drawing.Size(784, 364);
            this.dataGridView1.TabIndex = 0;
            // 
            // LogboekForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 364);
            this.Controls.Add(this.dataGridView1);
            this.Name = "LogboekForm";
            this.ShowIcon = false;
            this.Text = "Logboek(en)";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LogboekForm_FormClosed);
            this.Load += new System.EventHandler(this.frmLogboek_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logboekDataBindingSource)).EndInit();
            this.ResumeLayout(false);

		}

		private IContainer components;
		private DataGridView dataGridView1;
		private BindingSource logboekDataBindingSource;
	}
}

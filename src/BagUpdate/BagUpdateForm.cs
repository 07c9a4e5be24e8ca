/*
 * Shows the addresses in a list and, for the selected one, fills a drop-down with the suggestions
 * that share its postcode and house number. The constructor groups the suggestions once under a
 * "postcode;number" key, and each row carries its Adres in Tag. The chosen suggestion per address
 * is kept in _keuzes and shown in the last column. On OK the chosen ids are copied into the Adres
 * objects and then the whole list is written to the XML file; Cancel writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CYTETEC.BagUpdate.EnergieModel;
using CYTETEC.BagUpdate.GwbModel;

namespace CYTETEC.BagUpdate
{
    /// <summary>
    /// Lets the user pick, for each address left without BAG ids, one of the suggestions for its
    /// postcode and number. OK writes the ids of the chosen suggestions into the XML file.
    /// </summary>
    public class BagUpdateForm : Form
    {
        private readonly BagUpdaterBase _bagUpdater;
        private readonly List<Adres> _adressen;
        // Suggestions per "postcode;number", the key that BagSuggestieAfronden builds.
        private readonly Dictionary<string, List<GwbQueryResult>> _suggestiesPerSleutel;
        /// <summary>
        /// Keyed by the Adres instance; Adres does not override Equals, so lookups go by reference.
        /// Holds only addresses for which a suggestion was picked.
        /// </summary>
        private readonly Dictionary<Adres, GwbQueryResult> _keuzes = new Dictionary<Adres, GwbQueryResult>();
        private IContainer components;
        private ListView lvAdressen;
        private ColumnHeader colVhe;
        private ColumnHeader colStraat;
        private ColumnHeader colNummer;
        private ColumnHeader colExtensie;
        private ColumnHeader colVolgnummer;
        private ColumnHeader colPostcode;
        private ColumnHeader colPlaats;
        private ColumnHeader colSuggestie;
        private Label lblSuggestie;
        private ComboBox cmbSuggesties;
        private Button btnOk;
        private Button btnCancel;

        public BagUpdateForm(BagUpdaterBase bagUpdater, List<Adres> adressen, ReadOnlyCollection<GwbQueryResult> suggesties)
        {
            InitializeComponent();
            _bagUpdater = bagUpdater;
            _adressen = adressen;
            // For ZipCode "1234AB" and HouseNumber 10 the key is "1234AB;10". SuggestiesVan builds
            // the same shape from Postcode and Nummer, so the two must stay in step. An address
            // with no suggestion under its key makes that indexer throw KeyNotFoundException.
            _suggestiesPerSleutel = suggesties
                .GroupBy(s => s.Address.ZipCode + @";" + s.Address.HouseNumber)
                .ToDictionary(g => g.Key, g => g.ToList());

            foreach (var adres in adressen)
            {
                // Subitems follow the column order; the empty last one is the Suggestie column,
                // which a choice fills in.
                var item = new ListViewItem(new[]
                {
                    adres.Vhe, adres.Straat, adres.Nummer.ToString(), adres.Extensie, adres.Volgnummer, adres.Postcode, adres.Plaats, string.Empty
                }) { Tag = adres };
                lvAdressen.Items.Add(item);
            }
        }

        /// <summary>
        /// Joins number, letter and addition with spaces and drops empty parts: 16, "D", "" gives
        /// "16 D".
        /// </summary>
        private static string SuggestieTekst(GwbQueryResult suggestie)
        {
            return string.Join(@" ", new[] { suggestie.Address.HouseNumber.ToString(), suggestie.Address.HouseLetter, suggestie.Address.HouseNumberAddition }
                .Where(deel => !string.IsNullOrEmpty(deel)));
        }

        private List<GwbQueryResult> SuggestiesVan(Adres adres)
        {
            return _suggestiesPerSleutel[adres.Postcode + @";" + adres.Nummer];
        }

        private Adres GeselecteerdAdres
        {
            get
            {
                return lvAdressen.SelectedItems.Count == 1 ? (Adres)lvAdressen.SelectedItems[0].Tag : null;
            }
        }

        private void LvAdressenSelectedIndexChanged(object sender, EventArgs e)
        {
            var adres = GeselecteerdAdres;
            cmbSuggesties.Items.Clear();
            cmbSuggesties.Enabled = adres != null;
            if (adres != null)
            {
                var suggesties = SuggestiesVan(adres);
                // Items are added in list order, so a combo index is also an index into
                // SuggestiesVan(adres), which the change handler relies on. Setting SelectedIndex
                // raises that handler, which stores the same choice again; -1 leaves nothing
                // selected.
                cmbSuggesties.Items.AddRange(suggesties.Select(SuggestieTekst).ToArray<object>());
                cmbSuggesties.SelectedIndex = _keuzes.TryGetValue(adres, out var keuze) ? suggesties.IndexOf(keuze) : -1;
            }
        }

        private void CmbSuggestiesSelectedIndexChanged(object sender, EventArgs e)
        {
            var adres = GeselecteerdAdres;
            if (adres == null || cmbSuggesties.SelectedIndex < 0) return;
            var keuze = SuggestiesVan(adres)[cmbSuggesties.SelectedIndex];
            _keuzes[adres] = keuze;
            lvAdressen.SelectedItems[0].SubItems[colSuggestie.Index].Text = SuggestieTekst(keuze);
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            // The ids are copied into the Adres objects before the write, and the write gets the
            // full list, including addresses without a choice. A failed write is shown as its
            // message, and the dialog still closes with OK.
            foreach (var keuze in _keuzes)
            {
                BagUpdaterBase.KoppelBagIdsAanAdres(keuze.Key, keuze.Value);
            }

            try
            {
                _bagUpdater.UpdateBagIdsInXml(_adressen);
            }
            catch (Exception ex)
            {
                _ = MessageBox.Show(ex.Message);
            }

            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lvAdressen = new ListView();
            this.colVhe = new ColumnHeader();
            this.colStraat = new ColumnHeader();
            this.colNummer = new ColumnHeader();
            this.colExtensie = new ColumnHeader();
            this.colVolgnummer = new ColumnHeader();
            this.colPostcode = new ColumnHeader();
            this.colPlaats = new ColumnHeader();
            this.colSuggestie = new ColumnHeader();
            this.lblSuggestie = new Label();
            this.cmbSuggesties = new ComboBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lvAdressen
            // 
            this.lvAdressen.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lvAdressen.Columns.AddRange(new ColumnHeader[] {
            this.colVhe,
            this.colStraat,
            this.colNummer,
            this.colExtensie,
            this.colVolgnummer,
            this.colPostcode,
            this.colPlaats,
            this.colSuggestie});
            this.lvAdressen.FullRowSelect = true;
            this.lvAdressen.HideSelection = false;
            this.lvAdressen.Location = new System.Drawing.Point(12, 12);
            this.lvAdressen.MultiSelect = false;
            this.lvAdressen.Name = "lvAdressen";
            this.lvAdressen.Size = new System.Drawing.Size(600, 250);
            this.lvAdressen.TabIndex = 0;
            this.lvAdressen.UseCompatibleStateImageBehavior = false;
            this.lvAdressen.View = View.Details;
            this.lvAdressen.SelectedIndexChanged += LvAdressenSelectedIndexChanged;
            // 
            // colVhe
            // 
            this.colVhe.Text = "VHE";
            // 
            // colStraat
            // 
            this.colStraat.Text = "Straat";
            this.colStraat.Width = 120;
            // 
            // colNummer
            // 
            this.colNummer.Text = "Nummer";
            // 
            // colExtensie
            // 
            this.colExtensie.Text = "Extensie";
            // 
            // colVolgnummer
            // 
            this.colVolgnummer.Text = "Volgnummer";
            this.colVolgnummer.Width = 75;
            // 
            // colPostcode
            // 
            this.colPostcode.Text = "Postcode";
            // 
            // colPlaats
            // 
            this.colPlaats.Text = "Plaats";
            this.colPlaats.Width = 80;
            // 
            // colSuggestie
            // 
            this.colSuggestie.Text = "Suggestie";
            this.colSuggestie.Width = 80;
            // 
            // lblSuggestie
            // 
            this.lblSuggestie.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblSuggestie.AutoSize = true;
            this.lblSuggestie.Location = new System.Drawing.Point(12, 275);
            this.lblSuggestie.Name = "lblSuggestie";
            this.lblSuggestie.Size = new System.Drawing.Size(55, 13);
            this.lblSuggestie.TabIndex = 1;
            this.lblSuggestie.Text = "Suggestie:";
            // 
            // cmbSuggesties
            // 
            this.cmbSuggesties.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmbSuggesties.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSuggesties.Enabled = false;
            this.cmbSuggesties.Location = new System.Drawing.Point(80, 272);
            this.cmbSuggesties.Name = "cmbSuggesties";
            this.cmbSuggesties.Size = new System.Drawing.Size(180, 21);
            this.cmbSuggesties.TabIndex = 2;
            this.cmbSuggesties.SelectedIndexChanged += CmbSuggestiesSelectedIndexChanged;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(456, 305);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += BtnOkClick;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(537, 305);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Annuleren";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // BagUpdateForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(624, 340);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cmbSuggesties);
            this.Controls.Add(this.lblSuggestie);
            this.Controls.Add(this.lvAdressen);
            this.MinimumSize = new System.Drawing.Size(640, 250);
            this.Name = "BagUpdateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Bag suggesties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

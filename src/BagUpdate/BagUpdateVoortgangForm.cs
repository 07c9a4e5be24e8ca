/*
 * Shows a progress dialog for a BAG update run in two phases. On load it starts a BagIdKoppelaar
 * worker and mirrors its progress reports in the bar and status label. When that worker finishes,
 * the form shows how many addresses were linked and how many were not found. If any were not
 * found, the user can start a BagSuggestieOphaler for just those addresses. Matching suggestions
 * are then handed to a BagUpdateForm dialog. The BagUpdater property swaps workers and moves the
 * event subscriptions with them, so only the current worker drives the UI.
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
    public class BagUpdateVoortgangForm : Form
    {
        /// <summary>
        /// Backing field for BagUpdater; assign through the property so the event handlers follow
        /// the worker.
        /// </summary>
        private BagUpdaterBase _bagUpdater;
        private readonly BagUpdateData _bagUpdateData;
        /// <summary>
        /// Null until the linking phase completes; it is then the input for the suggestion phase.
        /// </summary>
        private ReadOnlyCollection<Adres> _adressenZonderBagId;
        private IContainer components;
        private ProgressBar progressBar;
        private Label lblStatus;
        private Label lblAdressenNietGevonden;
        private Label lblAdressenGekoppeld;
        private Button btnOk;
        private Button btnCancel;
        private Button btnSuggestiesOphalen;

        private BagUpdaterBase BagUpdater
        {
            get
            {
                return _bagUpdater;
            }
            // The old worker's handlers are detached first, so a replaced worker can no longer
            // update this form; assigning null only detaches.
            set
            {
                if (_bagUpdater != null)
                {
                    _bagUpdater.ProgressChanged -= bagupdateBgwProgressChanged;
                    _bagUpdater.RunWorkerCompleted -= bagupdateBgwRunWorkerCompleted;
                }
                _bagUpdater = value;
                if (_bagUpdater == null) return;
                _bagUpdater.ProgressChanged += bagupdateBgwProgressChanged;
                _bagUpdater.RunWorkerCompleted += bagupdateBgwRunWorkerCompleted;
            }
        }

        public BagUpdateVoortgangForm(BagUpdateData bagUpdateData)
        {
            InitializeComponent();
            _bagUpdateData = bagUpdateData;
            lblStatus.Text = string.Empty;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The linking phase always runs first; the suggestion phase can only start from its
            // results.
            BagUpdater = new BagIdKoppelaar(_bagUpdateData);
            BagUpdater.RunWorkerAsync();
        }

        /// <summary>
        /// Builds the Dutch subject and verb for a count: 1 gives "1 adres is", while 3 gives "3
        /// adressen zijn" and 0 gives "0 adressen zijn".
        /// </summary>
        private static string AdrestekstPrefix(int aantal)
        {
            return aantal == 1 ? @"1 adres is" : $@"{aantal} adressen zijn";
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            Close();
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            // Disabled so cancellation is requested only once; the worker notices it at its next
            // progress report, and the completion handler then closes the form.
            btnCancel.Enabled = false;
            BagUpdater.CancelAsync();
        }

        private void BtnSuggestiesOphalenClick(object sender, EventArgs e)
        {
            // Nothing to look up before the linking phase has produced a non-empty list.
            if (_adressenZonderBagId == null || _adressenZonderBagId.Count <= 0) return;
            btnSuggestiesOphalen.Enabled = false;
            // Going through the property rewires ProgressChanged and RunWorkerCompleted to the new
            // worker and drops the finished linking worker.
            BagUpdater = new BagSuggestieOphaler(_bagUpdateData, _adressenZonderBagId);
            BagUpdater.RunWorkerAsync();
        }

        private void bagupdateBgwProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The base class passes the fraction done, times 100 and rounded, so the value stays
            // between 0 and 100.
            progressBar.Value = e.ProgressPercentage;
            // The status text comes from the worker's GetStatus; the final report of a lookup
            // passes null.
            lblStatus.Text = (string)e.UserState;
        }

        /// <summary>
        /// A cancelled run closes the form at once. An aborted run only shows "Afgebroken". A
        /// completed run is finished according to the worker's concrete type. In both non-cancelled
        /// cases the bar is set full and only OK remains usable.
        /// </summary>
        private void bagupdateBgwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (BagUpdater.IsGeannuleerd)
            {
                Close();
                return;
            }

            if (!BagUpdater.IsAfgebroken)
            {
                if (BagUpdater is BagIdKoppelaar bagIdKoppelaar)
                {
                    BagIdKoppelingAfronden(bagIdKoppelaar);
                }

                if (BagUpdater is BagSuggestieOphaler bagSuggestieOphaler)
                {
                    BagSuggestieAfronden(bagSuggestieOphaler);
                }

                lblStatus.Text = @"Voltooid";
            }
            else
            {
                lblStatus.Text = @"Afgebroken";
            }

            progressBar.Value = 100;
            btnOk.Enabled = true;
            btnCancel.Enabled = false;
        }

        private void BagIdKoppelingAfronden(BagIdKoppelaar bagIdKoppelaar)
        {
            _adressenZonderBagId = bagIdKoppelaar.AdressenZonderBagId;
            var aantalOnbekend = _adressenZonderBagId.Count;
            // Linked count is total minus missing, e.g. 120 woningen with 15 addresses lacking an
            // id gives 105 linked.
            var aantalGevonden = bagIdKoppelaar.AantalWoningen - aantalOnbekend;
            lblAdressenGekoppeld.Text = AdrestekstPrefix(aantalGevonden) + @" gekoppeld";
            lblAdressenGekoppeld.Visible = true;
            lblAdressenNietGevonden.Text = AdrestekstPrefix(aantalOnbekend) + @" niet gevonden";
            // The "not found" line and the suggestion button appear only when at least one address
            // is missing.
            lblAdressenNietGevonden.Visible = aantalOnbekend > 0;
            btnSuggestiesOphalen.Visible = aantalOnbekend > 0;
        }

        private void BagSuggestieAfronden(BagSuggestieOphaler bagSuggestieOphaler)
        {
            btnSuggestiesOphalen.Visible = false;
            // Suggestions are keyed as "postcode;huisnummer", e.g. "1234AB;12". House letter and
            // addition are ignored, so an address is linkable when any suggestion shares its
            // postcode and number.
            var postcodeHuisnummers =
                new HashSet<string>(bagSuggestieOphaler.Suggesties.Select(a =>
                    a.Address.ZipCode + @";" + a.Address.HouseNumber));

            var koppelbareAdressen = _adressenZonderBagId.
                Where(adres => postcodeHuisnummers.Contains(adres.Postcode + @";" + adres.Nummer)).
                ToList();
            // The dialog is modal, so this form closes only after the user is done with it or has
            // dismissed the message.
            if (koppelbareAdressen.Count > 0)
            {
                var form = new BagUpdateForm(bagSuggestieOphaler, koppelbareAdressen, bagSuggestieOphaler.Suggesties);
                form.ShowDialog(this);
            }
            else
            {
                MessageBox.Show(@"Geen van de adressen kan worden gekoppeld!");
            }

            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Cancel is the form's CancelButton, so Esc triggers BtnCancelClick, and
        /// ControlBox is off, so the title bar has no close box.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BagUpdateVoortgangForm));
            this.progressBar = new ProgressBar();
            this.lblStatus = new Label();
            this.lblAdressenNietGevonden = new Label();
            this.lblAdressenGekoppeld = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.btnSuggestiesOphalen = new Button();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(288, 23);
            this.progressBar.TabIndex = 0;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblStatus.Location = new System.Drawing.Point(12, 51);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(288, 32);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "[status]";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblAdressenNietGevonden
            // 
            this.lblAdressenNietGevonden.AutoSize = true;
            this.lblAdressenNietGevonden.Location = new System.Drawing.Point(9, 103);
            this.lblAdressenNietGevonden.Name = "lblAdressenNietGevonden";
            this.lblAdressenNietGevonden.Size = new System.Drawing.Size(149, 13);
            this.lblAdressenNietGevonden.TabIndex = 2;
            this.lblAdressenNietGevonden.Text = "# adressen zijn niet gevonden";
            this.lblAdressenNietGevonden.Visible = false;
            // 
            // lblAdressenGekoppeld
            // 
            this.lblAdressenGekoppeld.AutoSize = true;
            this.lblAdressenGekoppeld.Location = new System.Drawing.Point(9, 87);
            this.lblAdressenGekoppeld.Name = "lblAdressenGekoppeld";
            this.lblAdressenGekoppeld.Size = new System.Drawing.Size(134, 13);
            this.lblAdressenGekoppeld.TabIndex = 2;
            this.lblAdressenGekoppeld.Text = "# woningen zijn gekoppeld";
            this.lblAdressenGekoppeld.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(94, 145);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += BtnOkClick;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 145);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Annuleren";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += BtnCancelClick;
            // 
            // btnSuggestiesOphalen
            // 
            this.btnSuggestiesOphalen.Location = new System.Drawing.Point(188, 98);
            this.btnSuggestiesOphalen.Name = "btnSuggestiesOphalen";
            this.btnSuggestiesOphalen.Size = new System.Drawing.Size(112, 23);
            this.btnSuggestiesOphalen.TabIndex = 5;
            this.btnSuggestiesOphalen.Text = "Suggesties ophalen";
            this.btnSuggestiesOphalen.UseVisualStyleBackColor = true;
            this.btnSuggestiesOphalen.Visible = false;
            this.btnSuggestiesOphalen.Click += BtnSuggestiesOphalenClick;
            // 
            // BagUpdateVoortgangForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(312, 180);
            this.ControlBox = false;
            this.Controls.Add(this.btnSuggestiesOphalen);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblAdressenGekoppeld);
            this.Controls.Add(this.lblAdressenNietGevonden);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(328, 39);
            this.Name = "BagUpdateVoortgangForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Bag update";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

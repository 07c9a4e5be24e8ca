/*
 * Starts the screen that the first command-line argument selects and runs it as the main window.
 */
using System;
using System.Windows.Forms;
using CYTETEC.BagUpdate;

namespace CYTETEC
{
    internal static class Program
    {
        /// <summary>
        /// args[0] is the number of a DataKlasse member; the arguments after it belong to that
        /// screen.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form form;
            // A missing or non-numeric first argument makes this throw; a number that matches none
            // of the cases ends the program without a window.
            switch ((DataKlasse)int.Parse(args[0]))
            {
                case DataKlasse.DK_LOGBOEK:
                    form = new LogboekForm(args[1], args[2]);
                    break;
                case DataKlasse.DK_WONING_DOSSIER:
                    form = new WoningDossierForm(args[1], args[2]);
                    break;
                case DataKlasse.DK_BAGUPDATE:
                    // This screen gets the whole argument array, the selector included.
                    form = new BagUpdateVoortgangForm(BagUpdateData.FromArguments(args));
                    break;
                default:
                    return;
            }
            Application.Run(form);
        }
    }
}

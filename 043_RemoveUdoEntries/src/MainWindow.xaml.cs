/*
 * Drives the window: after a login dialog it fills a combo box with the defined user objects,
 * loads the entries of whichever object is picked into a grid, and removes the grid's selected
 * entries after a Yes/No confirmation. The grid's item type follows the selected object's type,
 * which RemoveSelected relies on when it casts the selected rows. After each removal the grid is
 * reloaded from the database.
 */
using System;
using System.Linq;
using System.Windows;
using RemoveUdoEntries.Control;
using RemoveUdoEntries.Model;
using SAPbobsCOM;
using SBO.DI.External;
using MessageBox = System.Windows.Forms.MessageBox;

namespace RemoveUdoEntries {
    public partial class MainWindow : Window {
        /// <summary>
        /// One controller serves both the listing and the removal of entries for the window's
        /// lifetime.
        /// </summary>
        private readonly UdoEntryController _udoEntryController;

        public MainWindow() {
            InitializeComponent();
            _udoEntryController = new UdoEntryController();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e) {
            var loginForm = new LoginForm(null);
            // Any result other than OK, such as a cancelled login, shuts the application down
            // before any query runs.
            if (loginForm.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
                Application.Current.Shutdown();
                return;
            }

            var udoController = new UdoController();
            var udos = udoController.GetUdos();
            if (udos.Count > 0) {
                ComboUdos.ItemsSource = udos;
            }
        }

        private void SelectUdo(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            // A selection change that only clears the combo has no added item and leaves the grid
            // as it is.
            if (e.AddedItems.Count == 0) { return; }

            var udoSelected = (UdoDefintion) e.AddedItems[0];
            switch (udoSelected.Type) {
                case BoUDOObjType.boud_MasterData:
                    GridUdoEntries.ItemsSource = _udoEntryController.GetMasterDataEntries(udoSelected);
                    break;
                case BoUDOObjType.boud_Document:
                    GridUdoEntries.ItemsSource = _udoEntryController.GetDocumentDataEntries(udoSelected);
                    break;
                default:
                    // Types other than master data and document have no entry reader, so selecting
                    // one throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void RemoveSelected(object sender, RoutedEventArgs e) {
            if (GridUdoEntries.SelectedItems.Count == 0) {
                MessageBox.Show("No entries was selected");
                return;
            }

            var confirmation = MessageBox.Show(
                "Are you sure you wish to delete the selected entries. This cannot be undone! Continue?",
                "Confirm removal", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (confirmation == System.Windows.Forms.DialogResult.Yes) {
                var rows = GridUdoEntries.SelectedItems;

                // The combo's current object picks the removal overload; the grid rows were loaded
                // for this same object, so the cast matches their type.
                var udoDefintion = ComboUdos.SelectedItem as UdoDefintion;
                if (udoDefintion != null) {
                    switch (udoDefintion.Type) {
                        case BoUDOObjType.boud_MasterData:
                            var masterDataItems = rows.Cast<UdoMasterDataEntry>().ToList();
                            _udoEntryController.RemoveEntries(udoDefintion, masterDataItems);
                            // Reloading drops the removed rows from the grid and keeps any that
                            // were not deleted.
                            GridUdoEntries.ItemsSource = _udoEntryController.GetMasterDataEntries(udoDefintion);
                            break;
                        case BoUDOObjType.boud_Document:
                            var documentDataItems = rows.Cast<UdoDocumentDataEntry>().ToList();
                            _udoEntryController.RemoveEntries(udoDefintion, documentDataItems);
                            GridUdoEntries.ItemsSource = _udoEntryController.GetDocumentDataEntries(udoDefintion);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                MessageBox.Show("Done");
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // Selects all cells of the grid; the other button clears the selection with
            // UnselectAll.
            GridUdoEntries.SelectAllCells();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e) {
            GridUdoEntries.UnselectAll();
        }
    }
}

/*
 * Declares a one-method contract for running the update manager, and a table of numeric string
 * IDs. UpdateListForm casts these IDs to int and passes them to NativeResourceReader.GetString to
 * fetch its window title, label texts and messages.
 */
namespace VelsaTo.QualityControl.UpdateManager {
    public interface UpdateControllerType {
        bool RunUpdateManager();
    }

    /// <summary>
    /// The values run without gaps from 1000 to 1034. Callers cast a member to int before the
    /// lookup, so the resource table is keyed on the number and not on the member name.
    /// </summary>
    public enum LocalizedString {
        /// <summary>
        /// Changing a value points that ID at another string. Add new entries after 1034.
        /// </summary>
        ErrorMaintenanceDateInvalidDescription =      1000,
        ErrorMaintenanceDateOutOfRangeDescription =   1001,
        ErrorMaintenanceDateInvalidFormatDescription = 1002,
        ErrorNoServerConnection =                      1003,
        ErrorNullReferenceFromServer =                 1004,
        ErrorInvalidArgumentFromServer =               1005,
        ErrorNoMatchingMastercam =                     1006,
        ErrorUnknown =                                 1007,
        ExceptionNoServerConnection =                  1008,
        /// <summary>
        /// UpdateListForm uses the entries from here to LabelMastercamUpdateManagerTitle as its
        /// window title and label texts, for example LabelUpdatesHeader above the list of available
        /// updates.
        /// </summary>
        LabelUpdatesHeader =                           1009,
        LabelUpdatesDetails =                          1010,
        LabelButtonClose =                             1011,
        LabelButtonUpdate =                            1012,
        LabelMastercamUpdateManagerTitle =             1013,
        /// <summary>
        /// Shown in grey in the details box when more than one list item is selected at once.
        /// </summary>
        TextMultipleItemsSelected =                    1014,
        LabelButtonOK =                                1015,
        LabelShutdownMastercam =                       1016,
        TextShutdownMastercam =                        1017,
        LabelNoUpdates =                               1018,
        TextNoUpdates =                                1019,
        ErrorDialogTitle =                             1020,
        ErrorNoLanguageFound =                         1021,
        ErrorWebConnection =                           1022,
        DialogUpdateSiteSelection =                    1023,
        DialogUpdateSiteExample =                      1024,
        /// <summary>
        /// Used as the caption of the save-for-local-installation check box.
        /// </summary>
        LabelSaveUpdates =                             1025,
        LabelFolderBrowseUpdateTarget =                1026,
        LabelUpdateLocallyText =                       1027,
        LabelDialogUpdateLocally =                     1028,
        LabelFolderBrowseUpdateSource =                1029,
        TextLocalUpdatesInstalling =                   1030,
        TextLocalUpdatesInstalled =                    1031,
        DialogLocalUpdatesCompleted =                  1032,
        TextNoLocalUpdatesFound =                      1033,
        DialogNoLocalUpdatesFound =                    1034,
    }
}

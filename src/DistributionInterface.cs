namespace VelsaTo.QualityControl.UpdateManager {
    /// <summary>
    /// Contract for a type that runs the whole update session and returns a bool result.
    /// </summary>
    public interface UpdateControllerType {
        bool RunUpdateManager();
    }

    /// <summary>
    /// IDs cast to int and passed to NativeResourceReader.GetString, so each value must match its
    /// entry in the string table. Values run contiguously from 1000 to 1034.
    /// </summary>
    public enum LocalizedString {
        /// <summary>
        /// Renumbering or inserting in the middle shifts later IDs onto the wrong strings. Add new
        /// entries after 1000 + 34.
        /// </summary>
        ErrorMaintenanceDateInvalidDescription =      1000 + 0,
        ErrorMaintenanceDateOutOfRangeDescription =   1000 + 1,
        ErrorMaintenanceDateInvalidFormatDescription = 1000 + 2,
        ErrorNoServerConnection =                      1000 + 3,
        ErrorNullReferenceFromServer =                 1000 + 4,
        ErrorInvalidArgumentFromServer =               1000 + 5,
        ErrorNoMatchingMastercam =                     1000 + 6,
        ErrorUnknown =                                 1000 + 7,
        ExceptionNoServerConnection =                  1000 + 8,
        LabelUpdatesHeader =                           1000 + 9,
        LabelUpdatesDetails =                          1000 + 10,
        LabelButtonClose =                             1000 + 11,
        LabelButtonUpdate =                            1000 + 12,
        LabelMastercamUpdateManagerTitle =             1000 + 13,
        TextMultipleItemsSelected =                    1000 + 14,
        LabelButtonOK =                                1000 + 15,
        LabelShutdownMastercam =                       1000 + 16,
        TextShutdownMastercam =                        1000 + 17,
        LabelNoUpdates =                               1000 + 18,
        TextNoUpdates =                                1000 + 19,
        ErrorDialogTitle =                             1000 + 20,
        ErrorNoLanguageFound =                         1000 + 21,
        ErrorWebConnection =                           1000 + 22,
        DialogUpdateSiteSelection =                    1000 + 23,
        DialogUpdateSiteExample =                      1000 + 24,
        LabelSaveUpdates =                             1000 + 25,
        LabelFolderBrowseUpdateTarget =                1000 + 26,
        LabelUpdateLocallyText =                       1000 + 27,
        LabelDialogUpdateLocally =                     1000 + 28,
        LabelFolderBrowseUpdateSource =                1000 + 29,
        TextLocalUpdatesInstalling =                   1000 + 30,
        TextLocalUpdatesInstalled =                    1000 + 31,
        DialogLocalUpdatesCompleted =                  1000 + 32,
        TextNoLocalUpdatesFound =                      1000 + 33,
        DialogNoLocalUpdatesFound =                    1000 + 34,
    }
}

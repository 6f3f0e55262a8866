/*
 * Holds the fixed English texts of frmRate: the uninstall reasons, the title and prompt of the
 * free-comment input box, the two messages shown when OK is pressed too early, the five rating
 * captions, the review link's address and the dialog's title.
 */
namespace MenuUninstaller
{
    /// <summary>
    /// The texts of frmRate.
    /// </summary>
    internal static class Strings
    {
        // The uninstall reasons, in the order frmRate stores as ReasonIndex; entry 5 asks for a comment.
        internal const string frmRate_cboReasons_Items_0 = "The program does not work as expected";
        internal const string frmRate_cboReasons_Items_1 = "I found a better program";
        internal const string frmRate_cboReasons_Items_2 = "The program is too slow";
        internal const string frmRate_cboReasons_Items_3 = "I no longer need the program";
        internal const string frmRate_cboReasons_Items_4 = "The program was installed without my consent";
        internal const string frmRate_cboReasons_Items_5 = "Other reason (write a comment)";
        internal const string frmRate_cboReasons_SelectedIndexChanged_InputBox_0 = "Other reason";
        internal const string frmRate_cboReasons_SelectedIndexChanged_InputBox_1 = "Why do you uninstall this program?";
        /// <summary>
        /// Set on the reason list through the dialog's error provider when OK is pressed with no
        /// reason chosen; the dialog then stays open.
        /// </summary>
        internal const string frmRate_picOK_Click_RateResultError = "Please choose a reason.";
        internal const string frmRate_picOK_Click_RateValueError = "Please choose a rating.";
        /// <summary>
        /// Captions for stars 1 to 5 in order, so three stars give "Average".
        /// </summary>
        internal const string frmRate_Rating1_LabelTextItems_0 = "Not Useful";
        internal const string frmRate_Rating1_LabelTextItems_1 = "Poor";
        internal const string frmRate_Rating1_LabelTextItems_2 = "Average";
        internal const string frmRate_Rating1_LabelTextItems_3 = "Very Useful";
        internal const string frmRate_Rating1_LabelTextItems_4 = "Excellent!";
        internal const string frmRate_linkRate_LinkClicked_https___www_ghacks_net_ = "https://www.ghacks.net/";
        internal const string FRMRATE_TEXT = "Rate the program";
    }
}

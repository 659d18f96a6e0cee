/*
 * Two native dialog modes with fixed explicit values: web view and share.
 */
using UnityEngine;

namespace NativeDialogModes
{
    public enum eModes { WEBVIEW_DIALOG_MODE = 0, FAST_APP_SWITCH_SHARE_DIALOG = 1 }
}

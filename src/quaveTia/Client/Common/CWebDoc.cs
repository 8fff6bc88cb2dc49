/*
 * Declares the callback signature that receives loaded catalog data as raw bytes.
 */
using System.Windows.Forms;
using quaveTia.Common;


namespace quaveTia.Client.Common
{
    public delegate void LoadCatalogSinkEvent(byte[] AData);
}

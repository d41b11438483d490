using System.Windows.Forms;
namespace P7SSigner { public partial class FrmMain : Form { public static string doNotsignSignedFiles = "<PKCS7_LICENSE_KEY>"; } }

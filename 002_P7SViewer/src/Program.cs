/*
 * Opens an empty viewer window when there are no arguments, otherwise opens the first argument if
 * it is an existing .p7s, .p7m or .cms file, and shows any exception message in an error box.
 */
using System;
using System.Windows.Forms;
using System.Collections; 

namespace P7SViewer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
{ 
try
{   ArrayList parameter = new ArrayList();    
    foreach(string argomento in args)
    {parameter.Add(argomento);}   
    try{   
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        if (args.Length == 0)
        {
            Application.Run(new FormP7SViewer());            
        }
        else
        { 
             // A missing file or an unaccepted extension makes Main return without any window;
             // arguments after the first are ignored.
             if (System.IO.File.Exists(args[0]))
             {
                // Upper-casing makes the match case-insensitive, so "a.P7m" is accepted.
                if((System.IO.Path.GetExtension(args[0]).ToUpper() == ".P7S") || 
                   (System.IO.Path.GetExtension(args[0]).ToUpper() == ".P7M") ||
                   (System.IO.Path.GetExtension(args[0]).ToUpper() == ".CMS"))
                {                    
                    Application.Run(new FormP7SViewer(args[0]));                    
                }
             }
        } 
     }
     catch (Exception E)
     {
        // Exceptions thrown while the form runs also reach here, because Application.Run is inside
        // this try.
        MessageBox.Show(E.Message, P7SViewer.StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);     
     }
   }
catch (Exception Err)
{   MessageBox.Show(Err.Message, P7SViewer.StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error); }     
}
    }
}

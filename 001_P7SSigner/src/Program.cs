using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using FileSignDll;

namespace P7SSigner
{
    /// <summary>
    /// Runs as a console signer when arguments are given and as the window form otherwise.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //Command line options
            if (args.Length > 0)
            {
                // Anything not caught by the inner handlers is reported on the console, so the
                // process never ends with an unhandled exception.
                try
                {
                    //Console.
                    if (!AttachConsole(-1))
                    {
                        // AttachConsole(-1) attaches to the console of the parent process, so
                        // output appears in the shell that started the program. A new console is
                        // allocated only when there is no parent console to attach to.
                        AllocConsole();
                    }

                    //New Line.
                    Console.WriteLine(Environment.NewLine);

                    //Check arguments
                    if ((args.Length != 2 && args.Length != 3))
                    {
                        // Only two or three arguments are accepted; the third is the configuration
                        // file.
                        Console.WriteLine("Command line options: P7S Signer.exe <source file | folder> <destination file | folder> [<XML configuration file>]");
                        ConsoleNewLine();
                        return;
                    }

                    //Input file or folder does not exists.
                    if (!File.Exists(args[0]) && !Directory.Exists(args[0]))
                    {
                        Console.WriteLine("Input file or folder not exists.");
                        ConsoleNewLine();
                        return;
                    }

                    //Input is a file and output is a file. We check the output file, if is not a valid file path.
                    if (File.Exists(args[0]))
                    {
                        try
                        {
                            // GetFullPath only rejects a malformed path. A destination folder that
                            // does not exist shows up later as a write error.
                            Path.GetFullPath(args[1]);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Output file path is invalid: " + ex.Message);
                            ConsoleNewLine();
                            return;
                        }
                    }

                    //Input folder output folder. We check the output folder, if it's valid.
                    if (Directory.Exists(args[0]) && !Directory.Exists(args[1]))
                    {
                        // A folder source needs an existing destination folder, because it is
                        // never created here.
                        Console.WriteLine("Output folder not exists.");
                        ConsoleNewLine();
                        return;
                    }

                    //Configuration file does not exists or invalid path
                    if (args.Length == 3 && !File.Exists(args[2]))
                    {
                        Console.WriteLine("Specified configuration file not exists.");
                        ConsoleNewLine();
                        return;
                    }

                    //Product is not registered
                    if (!Program.IsRegistered())
                    {
                        Console.WriteLine("P7S Signer is not registered.");
                        ConsoleNewLine();
                        return;
                    }

                    //Build digital signature parameters or from configuration file.
                    string configFile = Txt.defaultConfigurationFile; //Default configuration file.

                    //Configuration file is missing, use the current configuration file on the disk. Or
                    //use configuration file specified in the 3rd parameter.
                    if (args.Length == 3 && File.Exists(args[2]))
                    {
                        configFile = args[2];
                    }

                    //Build the digital signature parameters from configuration file.
                    PKCS7Sign P7S = Helper.BuildSignatureObject(configFile);

                    //Sign the file
                    if (File.Exists(args[0]))
                    {
                        try
                        {
                            // The output is written only after SignFile returns the signed
                            // content. An existing output file is overwritten.
                            File.WriteAllBytes(args[1], P7S.SignFile(args[0]));
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("An error has occured : " + ex.Message);
                            ConsoleNewLine();
                            return;
                        }

                        //File was succesfully signed.
                        Console.WriteLine("The file was digitally signed succesfully.");
                    }

                    //Sign folder contents
                    if (Directory.Exists(args[0]))
                    {
                        //Get file list
                        DirectoryInfo DI = new DirectoryInfo(args[0]);
                        // Only files at the top level are listed; subfolders are not signed.
                        FileInfo[] files = DI.GetFiles("*.*");

                        //Sign each file available on the source folder.
                        foreach (FileInfo file in files)
                        {
                            try
                            {
                                // Each output is the source file name plus "." plus the signature
                                // extension, e.g. "a.pdf" becomes "a.pdf.<extension>". Paths are
                                // joined with a backslash.
                                File.WriteAllBytes(args[1] + "\\" + file.Name + "." + Helper.getSignatureFormatExtension, P7S.SignFile(args[0] + "\\" + file.Name));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("An error has occured : " + ex.Message + " File name: " + file.Name);
                                ConsoleNewLine();
                                // The first failure ends the run. Files signed before it keep
                                // their outputs, and later files are not signed.
                                return;
                            }
                        }

                        //Files are succesfully signed.
                        Console.WriteLine("The files available on the source folder was digitally signed succesfully.");
                    }

                    ConsoleNewLine();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("An error has occured : " + ex.Message);
                    ConsoleNewLine();
                }
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FrmMain());
            }
        }

        #region Helper functions

        /// <summary>
        /// Sends a New Line.
        /// </summary>
        private static void ConsoleNewLine()
        {
            try
            {
                //New Line.
                Console.WriteLine(Environment.NewLine);
                // Sends an Enter keystroke so the shell the console was attached to shows its
                // prompt again. Any failure is ignored because the output has already been
                // written.
                SendKeys.SendWait("{ENTER}");
            }
            catch{}
        }

        /// <summary>
        /// Determines whether the product is registered.
        /// </summary>
        /// <returns></returns>
        private static bool IsRegistered()
        {
            //If constant is Registered, no registration is required.
            if (Registration._IS_DEFAULT_REGISTERED_)
            {
                // The static flag is checked first and skips the registry entirely.
                return true;
            }

            //Get product information from file.
            Registration MyRegistration = new Registration(Application.ProductName, Application.ProductVersion);

            //Product is registered
            if (MyRegistration.IsRegistered)
            {
                return true;
            }

            //Check trial period
            if (MyRegistration.GetExpirationDate() > DateTime.Now)
            {
                // GetExpirationDate creates and stores a date on first use, so the first check for
                // a version always passes.
                return true;
            }

            return false;
        }

        [DllImport("kernel32.dll")]
        static extern Boolean AllocConsole();

        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int pid);

        #endregion
    }
}

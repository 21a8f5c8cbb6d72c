using System;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Text.RegularExpressions;

namespace Drabenia.Models
{
    /// <summary>
    /// Builds the web-server configuration for a customer domain by running a script through bash.
    /// </summary>
    public static class DomainCreator
    {
        static string commandExecuterFile = "/usr/bin/bash";

        /// <summary>
        /// {0} is the normalised domain and {1} is the second script argument, which is always 5000
        /// here.
        /// </summary>
        static string createNginxFileCommand = @"sudo /var/uploads/domain/generator.sh {0} {1}";

        public static string CreateNginxFile(string domain)
        {
            domain = domain.ToLower().Trim();
            if (domain.StartsWith("www."))
            {
                domain = domain.Substring(4);
            }
            // Only lower-case letters, digits, dots and hyphens reach the command line, and the
            // name may not start with a dot or hyphen. This keeps any other characters out of the
            // shell command.
            if (!Regex.IsMatch(domain, @"^[a-z0-9][a-z0-9.-]*$"))
            {
                return "Error: Invalid domain";
            }
            var command = string.Format(createNginxFileCommand, domain, 5000);
            // Each wait stage is given one second, then the script is waited for to its end.
            return RunCommand(command, 1000, string.Empty).ToString();
        }

        /// <summary>
        /// The command is written to bash's standard input. Anything on standard error is returned
        /// with the prefix "Error: ", otherwise standard output is returned.
        /// </summary>
        private static StringBuilder RunCommand(string command, int timeout, string args)
        {
            using (Process process = new Process())
            {
                process.StartInfo.FileName = commandExecuterFile;
                process.StartInfo.Arguments = args;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;

                StringBuilder output = new StringBuilder();
                StringBuilder error = new StringBuilder();

                using (AutoResetEvent outputWaitHandle = new AutoResetEvent(false))
                using (AutoResetEvent errorWaitHandle = new AutoResetEvent(false))
                {
                    process.OutputDataReceived += (sender, e) =>
                    {
                        // A null line marks the end of the stream and releases the matching wait.
                        if (e.Data == null)
                            outputWaitHandle.Set();
                        else
                        {
                            output.AppendLine(e.Data);
                        }
                    };

                    process.ErrorDataReceived += (sender, e) =>
                    {
                        if (e.Data == null)
                            errorWaitHandle.Set();
                        else
                        {
                            error.AppendLine(e.Data);
                        }
                    };

                    // Standard input exists only after Start, so the command is written
                    // afterwards; closing it lets bash exit once the command has run.
                    process.Start();
                    process.StandardInput.WriteLine(command);
                    process.StandardInput.Close();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();

                    // Each wait gets the full timeout before the full wait below.
                    if (process.WaitForExit(timeout) &&
                        outputWaitHandle.WaitOne(timeout) &&
                        errorWaitHandle.WaitOne(timeout))
                    {
                        int result = process.ExitCode;
                    }
                    // Bash and both output streams are then waited for to their end, so no output
                    // callback touches the wait handles or the builders once they are read or
                    // disposed.
                    process.WaitForExit();
                    // Any output on standard error counts as failure, whatever the exit code.
                    if (error.Length > 0)
                    {
                        return error.Prepend("Error: ");
                    }
                    return output;
                }
            }
        }

        public static StringBuilder Prepend(this StringBuilder sb, string content)
        {
            return sb.Insert(0, content);
        }
    }
}

// Stand-in for Windows PowerShell's hosting API (System.Management.Automation) with the MSOnline
// module: a runspace that knows Connect-MsolService (signs in against the local Office 365
// tenant store, Office365Stub.TenantStore) and Get-MsolUser (one object per mailbox). Any
// other command is reported as unknown in Pipeline.Error.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Security;
using Office365Stub;

namespace System.Management.Automation
{
    /// <summary>A user name and password (here: a NetworkCredential, as the tenant store checks it).</summary>
    public class PSCredential : NetworkCredential
    {
        /// <summary>
        /// Derives from NetworkCredential here so the tenant store can read it; PowerShell's
        /// PSCredential does not, and gives a NetworkCredential through GetNetworkCredential.
        /// </summary>
        public PSCredential(string p_strUserName, SecureString p_objPassword) : base(p_strUserName, p_objPassword) { }
    }

    /// <summary>
    /// Empty in this stub, unlike PowerShell's PSObject, which wraps an object and its properties;
    /// Get-MsolUser output here tells only how many accounts there are.
    /// </summary>
    public class PSObject { }
}

namespace System.Management.Automation.Runspaces
{
    public class InitialSessionState
    {
        internal readonly List<string> m_objModules = new List<string>();

        public static InitialSessionState CreateDefault()
        {
            return new InitialSessionState();
        }

        public void ImportPSModule(string[] p_arrNames)
        {
            m_objModules.AddRange(p_arrNames);
        }
    }

    public class CommandParameter
    {
        internal readonly string m_strName;
        internal readonly object m_objValue;

        public CommandParameter(string p_strName, object p_objValue)
        {
            m_strName = p_strName;
            m_objValue = p_objValue;
        }
    }

    public class Command
    {
        internal readonly string m_strName;

        public Command(string p_strName)
        {
            m_strName = p_strName;
        }

        public Collection<CommandParameter> Parameters { get; } = new Collection<CommandParameter>();
    }

    public class PipelineReader<T>
    {
        internal readonly Collection<T> m_objItems = new Collection<T>();

        public Collection<T> ReadToEnd()
        {
            Collection<T> l_objItems = new Collection<T>(m_objItems.ToList());
            m_objItems.Clear();
            return l_objItems;
        }
    }

    public class Pipeline
    {
        private readonly Runspace m_objRunspace;

        internal Pipeline(Runspace p_objRunspace)
        {
            m_objRunspace = p_objRunspace;
        }

        public Collection<Command> Commands { get; } = new Collection<Command>();
        public PipelineReader<object> Error { get; } = new PipelineReader<object>();

        /// <summary>Runs the commands in turn; the output is the last command's, errors go to Error.</summary>
        public Collection<PSObject> Invoke()
        {
            Collection<PSObject> l_objOutput = new Collection<PSObject>();
            // Each command runs on its own and only the last one's output is kept, where
            // PowerShell passes each command's output on to the next.
            foreach (Command l_objCommand in Commands)
                l_objOutput = m_objRunspace.Run(l_objCommand, Error.m_objItems);
            return l_objOutput;
        }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace(InitialSessionState p_objState)
        {
            return new Runspace(p_objState);
        }
    }

    public class Runspace : IDisposable
    {
        private readonly InitialSessionState m_objState;
        private bool m_blOpen;
        private bool m_blConnected;

        internal Runspace(InitialSessionState p_objState)
        {
            m_objState = p_objState;
        }

        public void Open() { m_blOpen = true; }
        public void Close() { m_blOpen = false; }
        public void Dispose() { Close(); }

        public Pipeline CreatePipeline()
        {
            if (!m_blOpen)
                throw new InvalidOperationException("The runspace is not open.");
            return new Pipeline(this);
        }

        internal Collection<PSObject> Run(Command p_objCommand, Collection<object> p_objErrors)
        {
            Collection<PSObject> l_objOutput = new Collection<PSObject>();
            bool l_blMsOnline = m_objState.m_objModules.Contains("MSOnline", StringComparer.OrdinalIgnoreCase);
            if (l_blMsOnline && string.Equals(p_objCommand.m_strName, "Connect-MsolService", StringComparison.OrdinalIgnoreCase))
            {
                m_blConnected = TenantStore.CheckPassword(p_objCommand.Parameters.Where(p => string.Equals(p.m_strName, "Credential", StringComparison.OrdinalIgnoreCase)).Select(p => p.m_objValue).FirstOrDefault() as PSCredential);
                // Errors are plain strings here; PowerShell reports error records.
                if (!m_blConnected)
                    p_objErrors.Add("Connect-MsolService : Authentication Error: Bad username or password.");
            }
            else if (l_blMsOnline && string.Equals(p_objCommand.m_strName, "Get-MsolUser", StringComparison.OrdinalIgnoreCase))
            {
                if (!m_blConnected)
                    p_objErrors.Add("Get-MsolUser : You must call the Connect-MsolService cmdlet before calling any other cmdlets.");
                else
                    foreach (string l_strAddress in TenantStore.Accounts().Keys)
                        l_objOutput.Add(new PSObject());
            }
            else
                p_objErrors.Add("The term '" + p_objCommand.m_strName + "' is not recognized as the name of a cmdlet, function, script file, or operable program.");
            return l_objOutput;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// Answers every message box the program shows while it lives, as a user would: reads its
    /// text and presses OK. Mono's message box is a form of its own, found among the open forms.
    /// </summary>
    internal sealed class MessageBoxAnswerer : IDisposable
    {
        static readonly FieldInfo m_objTextField = typeof(Form).Assembly
            .GetType("System.Windows.Forms.MessageBox+MessageBoxForm")
            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        readonly List<string> m_lstMessages = new List<string>();
        readonly Thread m_objThread;
        volatile bool m_blStop;

        internal MessageBoxAnswerer()
        {
            m_objThread = new Thread(Answer) { IsBackground = true };
            m_objThread.Start();
        }

        /// <summary>
        /// The texts of the message boxes answered so far, in order.
        /// </summary>
        internal List<string> Messages
        {
            get { lock (m_lstMessages) return new List<string>(m_lstMessages); }
        }

        void Answer()
        {
            List<Form> l_lstAnswered = new List<Form>();
            while (!m_blStop)
            {
                Thread.Sleep(100);
                try
                {
                    foreach (Form l_objForm in new ArrayList(Application.OpenForms))
                    {
                        if (l_objForm.GetType().Name != "MessageBoxForm" || l_lstAnswered.Contains(l_objForm))
                            continue;
                        l_lstAnswered.Add(l_objForm);
                        lock (m_lstMessages) m_lstMessages.Add((string)m_objTextField.GetValue(l_objForm));
                        l_objForm.BeginInvoke(new Action(() => l_objForm.DialogResult = DialogResult.OK));
                    }
                }
                catch (InvalidOperationException)
                {
                    // the list of open forms changed while it was read: read it again
                }
            }
        }

        public void Dispose()
        {
            m_blStop = true;
            m_objThread.Join();
        }
    }
}

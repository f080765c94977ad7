/*
 * Downloads the mails of one IMAP folder over a TLS connection, one UID at a time, saves each as
 * an .eml file, turns it into a Mail and hands it to the eGetMail handler. startIteration is the
 * thread entry point. It checks the stop flag, the network and the 100-mail demo cap, then runs
 * iterateMailIDList with a ThreadData, and on exit decrements m_intThreadCounter and sets
 * m_ManualResetEvent. For each UID, iterateMailIDList opens a new TcpClient through
 * CreateTCPForEmails, wraps it in an SslStream and logs in through AuthenticateAndLoginforEmail.
 * It sends SELECT and UID FETCH through receiveResponseForEmail and closes the connection in its
 * per-UID finally block. m_folderList records delivered and skipped UIDs, m_InvalidMailList
 * (locked on itself) collects mails that could not be delivered, and LastErrorCode carries the
 * reason a loop stopped.
 */
#region using directives 

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Reader.ExceptionLogger;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.SysMessagingItems;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using TORTEZA.MessagingHelper;

#endregion

namespace TORTEZA.WebMailReader
{
    public partial class CloudMailReader : ICloudReader
    {
        #region Method Helpers

        /// <summary>
        /// Expects p_ThreadObj to be a ThreadData. Each UID gets its own connection, TLS handshake,
        /// LOGIN and SELECT, so a failed connection affects only the mail being handled. Every exit
        /// path, including break, continue and return inside the loop, passes through the per-UID
        /// finally that logs out and closes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void iterateMailIDList(object p_ThreadObj)
        {
            string folderName = null;
            FolderID folderId = null;
            ReceiveResponseParams responseParams = null;
            string folderPath = null;
            string mailFilePath = null;
            MailManipulator objMailManipulator = null;
            MailID mailId = null;
            // Keys are UIDs and values are their flag text. The empty dictionary created here is
            // replaced by the one taken from ThreadData below.
            Dictionary<string, string> mailIDDictionary = new Dictionary<string, string>();
            bool bResumeDownload = false;
            try
            {
                folderId = ((ThreadData)p_ThreadObj).folderId;
                folderName = ((ThreadData)p_ThreadObj).folderName;
                folderPath = ((ThreadData)p_ThreadObj).folderPath;
                // m_DestinationPath and m_downLoadParams are instance fields, not locals, so
                // ProcessMail and the download branches read the values set here from this
                // thread's ThreadData.
                m_DestinationPath = ((ThreadData)p_ThreadObj).destinationPath;
                m_downLoadParams = ((ThreadData)p_ThreadObj).downLoadParams;
                mailIDDictionary = ((ThreadData)p_ThreadObj).mailIDDictionary;
                bResumeDownload = ((ThreadData)p_ThreadObj).ResumeDownload;
                // The demo cap is checked again inside the loop (at the top of each UID and around
                // delivery) because m_DemoMailCount grows as mails are delivered.
                if (m_IsDemo)
                    if (m_DemoMailCount >= 100)
                    {
                        LastErrorCode = ErrorCode_Messages.Demo_Download_Completed;
                        return;
                    }
                // The handler is called before LastErrorCode is set, so it receives the code that
                // was current before NetworkNotAvaliable.
                if (!InternetConnectionCheck())
                {
                    if (eveNetworkFailure != null)
                        eveNetworkFailure("", LastErrorCode.ToString());
                    m_objLogFile.LogInformation(CLASS_NAME + " iterateMailIDList : :: NetworkNotAvaliable");
                    LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                    return;
                }
                TcpClient tcpClient;
                SslStream sslStream;
                int attempts;
                // Iteration follows the dictionary's key order. A break here ends the whole
                // folder; a continue moves to the next UID. Both still run the finally below.
                foreach (string iUid in mailIDDictionary.Keys)
                {
                    // Both are cleared so a failure before CreateTCPForEmails leaves the finally
                    // nothing from the previous UID to log out or close.
                    tcpClient = null;
                    sslStream = null;
                    try
                    {
                        try
                        {
                            if (m_IsDemo)
                                if (m_DemoMailCount >= 100)
                                {
                                    LastErrorCode = ErrorCode_Messages.Demo_Download_Completed;
                                    break;
                                }

                            m_objLogFile.LogInformation(CLASS_NAME + " DownloadFolderMails Current UID IS --->" + iUid);
                            // The stop flag is honoured between mails. break ends the folder after
                            // the finally has closed this iteration's connection.
                            if (m_bStopProcess)
                            {
                                LastErrorCode = ErrorCode_Messages.StopProcessing;
                                break;
                            }
                            // CreateTCPForEmails first closes whatever tcpClient holds, then
                            // connects anew. When the client is not connected,
                            // retryTCPConnectionEmail replaces both the client and the stream
                            // through its ref parameters.
                            CreateTCPForEmails(ref tcpClient);
                            if (!tcpClient.Connected)
                            {
                                retryTCPConnectionEmail(ref tcpClient, ref sslStream);
                            }
                            else
                            {
                                // ReadTimeout is set before AuthenticateAndLoginforEmail, so the
                                // greeting and the LOGIN reply are also bounded by
                                // RECEIVE_tIMEOUT.
                                sslStream = new SslStream(tcpClient.GetStream());
                                sslStream.ReadTimeout = RECEIVE_tIMEOUT;
                                AuthenticateAndLoginforEmail(ref tcpClient, ref sslStream);
                            }

                            // return, not break, leaves the whole method. The finally for this UID
                            // still logs out and closes the connection.
                            if (m_bStopProcess)
                            {
                                LastErrorCode = ErrorCode_Messages.StopProcessing;
                                return;
                            }
                            if (!InternetConnectionCheck())
                            {
                                m_objLogFile.LogInformation(CLASS_NAME + " iterateMailIDList : :: NetworkNotAvaliable");
                                LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                                return;
                            }

                            // This second connection check comes after login. If the retry fails,
                            // or leaves an unreadable stream or a disconnected client, the method
                            // returns without touching later UIDs.
                            if (!tcpClient.Connected)
                            {
                                if (!retryTCPConnectionEmail(ref tcpClient, ref sslStream) || !sslStream.CanRead || !tcpClient.Connected)
                                    return;
                            }

                            if (tcpClient.Connected && sslStream.CanRead)
                            {
                                responseParams = new ReceiveResponseParams();
                                // Every command uses the tag "$". SELECT is sent on each new
                                // connection because the UID FETCH and UID STORE commands below
                                // act on the mailbox selected on that connection.
                                responseParams.command = "$ SELECT " + folderName + "\r\n";
                                responseParams.ssl = sslStream;
                                responseParams.bAppendDataTofile = false;
                                responseParams.ssl.ReadTimeout = RECEIVE_tIMEOUT;

                                // A failed SELECT is sent up to three more times, so there are at
                                // most four attempts. Each retry first checks the network. If all
                                // attempts fail, processing still goes on to the checks below.
                                receiveResponseForEmail(ref tcpClient, responseParams);
                                if (!responseParams.result)
                                {
                                    for (attempts = 0; attempts < 3; attempts++)
                                    {
                                        if (!InternetConnectionCheck())
                                        {
                                            m_objLogFile.LogInformation(CLASS_NAME + " iterateMailIDList : :: NetworkNotAvaliable");
                                            LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                                            return;
                                        }
                                        receiveResponseForEmail(ref tcpClient, responseParams);
                                        if (responseParams.result)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // After checkInternet, a LastErrorCode of NetworkNotAvaliable or
                                // NoMailFound ends the whole UID loop, not just this mail.
                                checkInternet();
                                if (LastErrorCode == ErrorCode_Messages.NetworkNotAvaliable
                                    || LastErrorCode == ErrorCode_Messages.NoMailFound)
                                {
                                    break;
                                }

                                if (!InternetConnectionCheck())
                                {
                                    if (eveNetworkFailure != null)
                                        eveNetworkFailure("", LastErrorCode.ToString());
                                    break;
                                }

                                // If reconnecting fails here, only this UID is skipped. continue
                                // still passes through the finally.
                                if (!tcpClient.Connected)
                                {
                                    if (!retryTCPConnectionEmail(ref tcpClient, ref sslStream) || !sslStream.CanRead || !tcpClient.Connected)
                                    {
                                        continue;
                                    }
                                }

                                // SkippedUids holds UIDs that ran out of download retries (added
                                // in the retry loop below), so they are not fetched again in later
                                // passes.
                                if (m_folderList != null && m_folderList[folderId.m_strFolderID].SkippedUids != null)
                                {
                                    if (m_folderList[folderId.m_strFolderID].SkippedUids.Contains(iUid))
                                    {
                                        continue;
                                    }
                                }
                                try
                                {
                                    string uniqueMailId = null;
                                    string listKey = null;
                                    string uidWithFlag = null;
                                    bool bReadMail = false;
                                    bool blnDownload = false;
                                    bool bIsImproperMailId = false;
                                    bool bResult = false;
                                    Mail item = null;
                                    mailFilePath = null;
                                    // The name joins reader ID, folder ID and UID with no
                                    // separator. For example, reader "R", folder "F" and UID "42"
                                    // give "RF42.eml" under m_DestinationPath.
                                    mailFilePath = Path.Combine(m_DestinationPath, folderId.m_objMailboxId.m_strReaderID + folderId.m_strFolderID + iUid) + ".eml";
                                    // Any earlier file is deleted because the fetch below appends
                                    // to mailFilePath and would otherwise extend an old download.
                                    // A failed delete is tried once more, and a second failure is
                                    // ignored.
                                    try
                                    {
                                        if (File.Exists(mailFilePath))
                                            File.Delete(mailFilePath);
                                    }
                                    catch (Exception ex)
                                    {
                                        try
                                        {
                                            if (File.Exists(mailFilePath))
                                                File.Delete(mailFilePath);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The dictionary value is compared with Flags.Unread; any
                                    // other value counts as read.
                                    if (mailIDDictionary[iUid].Equals(Flags.Unread.ToString()))
                                        bReadMail = false;
                                    else
                                        bReadMail = true;
                                    // The read state becomes a suffix on the UID passed to MailID.
                                    // For example, unread UID 42 becomes "42-0" and read UID 42
                                    // becomes "42-1".
                                    if (bReadMail)
                                    {
                                        uidWithFlag = iUid + "-1";
                                    }
                                    else
                                    {
                                        uidWithFlag = iUid + "-0";
                                    }
                                    // The MailID takes its reader and mailbox IDs from
                                    // m_objMailbox, while the file name above takes the reader ID
                                    // from folderId.m_objMailboxId.
                                    mailId = new MailID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, folderId.m_strFolderID, uidWithFlag);
                                    uniqueMailId = mailId.GetUniqueID();
                                    listKey = mailId.m_objFolderID.m_strFolderID;

                                    // A mail whose unique ID is already in the folder's MailList
                                    // is skipped. Its old .eml file has already been deleted above
                                    // by this point.
                                    if (m_folderList != null && m_folderList.ContainsKey(listKey))
                                    {
                                        if (m_folderList[listKey].MailList != null)
                                            if (m_folderList[listKey].MailList.ContainsKey(uniqueMailId))
                                            {
                                                continue;
                                            }
                                    }


                                    // Full download fetches the whole message; the else branch
                                    // fetches only flags and headers.
                                    if (!m_downLoadParams.DownloadOnlyHeaders)
                                    {
                                        responseParams = null;
                                        responseParams = new ReceiveResponseParams();
                                        // The date filter applies only when both FromFilterDate
                                        // and ToFilterDate are set. It runs on the same stream
                                        // before the fetch, and false skips the UID without
                                        // downloading it.
                                        if (!string.IsNullOrEmpty(m_downLoadParams.FromFilterDate) && !string.IsNullOrEmpty(m_downLoadParams.ToFilterDate))
                                        {
                                            blnDownload = ApplyDateFilterBeforeDownloading(sslStream, iUid);
                                            if (!blnDownload)
                                            {
                                                continue;
                                            }
                                        }
                                        // body[] returns the complete raw message, and
                                        // bAppendDataTofile makes the reply go into mailFilePath.
                                        responseParams.command = "$ UID FETCH " + iUid + " body[]\r\n";
                                        responseParams.ssl = sslStream;
                                        responseParams.bAppendDataTofile = true;
                                        responseParams.fileName = mailFilePath;
                                        receiveResponseForEmail(ref tcpClient, responseParams);
                                        int retryCount = 0;
                                        ReceiveResponseParams retryParams = null;
                                        // After a forced close, the connection is rebuilt and the
                                        // fetch repeated by retryDownloading. A null result sets
                                        // RetryDownloading so the loop below keeps trying.
                                        if (responseParams.isForceFullyCloseConnection)
                                        {
                                            retryTCPConnectionEmail(ref tcpClient, ref sslStream);
                                            retryParams = retryDownloading(iUid, folderName, mailFilePath, ref tcpClient, ref sslStream);
                                            if (retryParams != null)
                                            {
                                                responseParams = retryParams;
                                            }
                                            else
                                                responseParams.RetryDownloading = true;
                                        }
                                        // The loop runs only while the client is disconnected and
                                        // RetryDownloading is set. Each pass checks the network
                                        // first and returns with NetworkNotAvaliable if it is
                                        // down.
                                        while (!tcpClient.Connected && responseParams.RetryDownloading)
                                        {
                                            if (!InternetConnectionCheck())
                                            {
                                                if (eveNetworkFailure != null)
                                                    eveNetworkFailure("", LastErrorCode.ToString());
                                                m_objLogFile.LogInformation(CLASS_NAME + " iterateMailIDList : :: NetworkNotAvaliable");
                                                LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                                                return;
                                            }
                                            // The counter is incremented before the comparison, so
                                            // the UID is added to SkippedUids on pass
                                            // RETRY_DOWNLOADING_COUNT + 1, and only when the last
                                            // result failed and SkippedUids exists.
                                            if (++retryCount > RETRY_DOWNLOADING_COUNT)
                                            {
                                                if (!responseParams.result)
                                                    if (m_folderList != null && m_folderList[folderId.m_strFolderID].SkippedUids != null)
                                                    {
                                                        m_folderList[folderId.m_strFolderID].SkippedUids.Add(iUid);
                                                        break;
                                                    }
                                            }
                                            retryParams = retryDownloading(iUid, folderName, mailFilePath, ref tcpClient, ref sslStream);
                                            if (retryParams != null)
                                            {
                                                responseParams = retryParams;
                                            }
                                            else
                                                responseParams.RetryDownloading = true;
                                        }
                                    }
                                    else
                                    {
                                        responseParams = null;
                                        responseParams = new ReceiveResponseParams();
                                        // In headers-only mode the FLAGS and header section are
                                        // appended to the same .eml path that ProcessMail reads.
                                        responseParams.command = "$ UID FETCH " + iUid + " (FLAGS body[header])\r\n";
                                        responseParams.ssl = sslStream;
                                        responseParams.bAppendDataTofile = true;
                                        responseParams.fileName = mailFilePath;
                                        // A network failure here sets NoMailFound rather than
                                        // NetworkNotAvaliable before returning.
                                        if (!InternetConnectionCheck())
                                        {
                                            LastErrorCode = ErrorCode_Messages.NoMailFound;
                                            return;
                                        }
                                        receiveResponseForEmail(ref tcpClient, responseParams);
                                        // A failed header fetch is only logged. The UID is not
                                        // added to m_InvalidMailList on this path.
                                        if (!responseParams.result)
                                        {
                                            m_objLogFile.LogInformation(CLASS_NAME + " DownloadFolderMails Downloading for mail id failed.:" + iUid);
                                            continue;
                                        }
                                    }

                                    // Removing the handler before adding it leaves exactly one
                                    // subscription on this instance. On a new instance the removal
                                    // has no effect.
                                    objMailManipulator = new MailManipulator();
                                    objMailManipulator.eGetAttachment -= new AttachmentFound1(m_objMailManipulator_eGetAttachment);
                                    objMailManipulator.eGetAttachment += new AttachmentFound1(m_objMailManipulator_eGetAttachment);

                                    // ProcessMail fills this Mail and then detaches it from the
                                    // manipulator, so a new Mail is needed for every UID.
                                    objMailManipulator.m_objMail = new Mail();
                                    // This branch runs for unread mail. Fetching body[] sets \Seen
                                    // on the server, so the flag is removed again to keep the
                                    // mailbox state as it was before the download. The store has
                                    // its own reply, so the fetch's result is kept for the checks
                                    // below.
                                    if (!bReadMail)
                                    {
                                        objMailManipulator.m_objMail.UnRead = true;
                                        ReceiveResponseParams storeParams = new ReceiveResponseParams();
                                        storeParams.command = "$ UID STORE " + iUid + " -FLAGS (\\Seen)\r\n";
                                        storeParams.ssl = sslStream;
                                        storeParams.bAppendDataTofile = false;
                                        storeParams.fileName = mailFilePath;
                                        if (!InternetConnectionCheck())
                                        {
                                            if (eveNetworkFailure != null)
                                                eveNetworkFailure("", LastErrorCode.ToString());
                                            m_objLogFile.LogInformation(CLASS_NAME + " iterateMailIDList : :: NetworkNotAvaliable");
                                            LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                                            return;
                                        }

                                        receiveResponseForEmail(ref tcpClient, storeParams);
                                    }
                                    else
                                        objMailManipulator.m_objMail.UnRead = false;

                                    // A missing file marks the mail as improper even when the
                                    // fetch reported success, which sends it to the improper list
                                    // below.
                                    if (!File.Exists(mailFilePath))
                                    {
                                        responseParams.isMailProper = false;
                                    }

                                    // filterOption is null here. ProcessMail returns null with
                                    // bResult false when the stop flag is set, a network error
                                    // code is set or the network check fails.
                                    item = ProcessMail(mailFilePath, folderPath, mailId, true, null, m_downLoadParams.DownloadOnlyHeaders, objMailManipulator, out bResult);

                                    // A mail is delivered only when a handler of eGetMail is attached,
                                    // parsing succeeded and both the fetch and the file check
                                    // passed; otherwise bResult is cleared and the mail goes to
                                    // the improper list.
                                    if (eGetMail != null && bResult && item != null && responseParams.isMailProper && responseParams.result)
                                    {
                                        if (m_IsDemo)
                                            if (m_DemoMailCount >= 100)
                                            {
                                                LastErrorCode = ErrorCode_Messages.Demo_Download_Completed;
                                                break;
                                            }
                                        // Only the UID is stored in the entry that goes into
                                        // MailList.
                                        MailEntry mailEntry = new MailEntry();

                                        mailEntry.Mail_Uid = iUid;
                                        // The stop flag only sets the error code here. The current
                                        // mail is still delivered and recorded, and the loop ends
                                        // at the next stop check.
                                        if (m_bStopProcess)
                                        {
                                            LastErrorCode = ErrorCode_Messages.StopProcessing;
                                        }

                                        #region Event Handling

                                        if (m_IsDemo)
                                            if (m_DemoMailCount >= 100)
                                            {
                                                LastErrorCode = ErrorCode_Messages.Demo_Download_Completed;
                                                break;
                                            }

                                        if (eGetMail != null)
                                        {
                                            // The counter rises before the cap check and whether
                                            // or not m_IsDemo is set. For example, with the count
                                            // at 99 the check above passes, the count becomes 100,
                                            // 100 > 100 is false and the mail is delivered; the
                                            // next mail stops at the check above.
                                            m_DemoMailCount++;

                                            if (m_IsDemo)
                                                if (m_DemoMailCount > 100)
                                                {
                                                    LastErrorCode = ErrorCode_Messages.Demo_Download_Completed;
                                                    break;
                                                }
                                            // The handler runs synchronously on this download
                                            // thread, so a slow handler delays the next UID.
                                            eGetMail(item);
                                        }

                                        #endregion


                                        #region Update folder data

                                        // MailList is created on first use. A mail already present
                                        // is not added twice, but LastDownloadedUID moves to this
                                        // UID either way.
                                        if (m_folderList.ContainsKey(mailId.m_objFolderID.m_strFolderID))
                                        {
                                            if (m_folderList[mailId.m_objFolderID.m_strFolderID].MailList == null)
                                                m_folderList[mailId.m_objFolderID.m_strFolderID].MailList = new Dictionary<string, MailEntry>();
                                            if (!m_folderList[mailId.m_objFolderID.m_strFolderID].MailList.ContainsKey(mailId.GetUniqueID()))
                                            {
                                                m_folderList[mailId.m_objFolderID.m_strFolderID].MailList.Add(mailId.GetUniqueID(), mailEntry);
                                            }
                                            m_folderList[mailId.m_objFolderID.m_strFolderID].LastDownloadedUID = iUid;
                                        }

                                        #endregion

                                        {
                                            listKey = mailId.GetUniqueID();
                                            // A delivered mail is removed from the improper list
                                            // in case an earlier attempt had put it there. The
                                            // dictionary itself is the lock because other threads
                                            // share it.
                                            lock (m_InvalidMailList)
                                            {
                                                if (m_InvalidMailList != null && m_InvalidMailList.ContainsKey(listKey))
                                                {
                                                    m_InvalidMailList.Remove(listKey);
                                                }
                                            }
                                            listKey = null;
                                        }

                                        // Each delivered mail resets m_iLimitReach_MailCount to 0.
                                        m_iLimitReach_MailCount = 0;
                                    }
                                    else
                                        bResult = false;

                                    // Only a non-null item is recorded as improper. When
                                    // ProcessMail returned null, nothing is added here.
                                    if ((!responseParams.isMailProper || (!bResult)) && null != item)
                                    {
                                        ImproperMailInfo improperMailInfo = new ImproperMailInfo();
                                        listKey = null;
                                        try
                                        {
                                            //Create Improper mail object

                                            improperMailInfo.EMLPath = item.m_strEMLFilePath;
                                            improperMailInfo.Subject = item.Subject;
                                            improperMailInfo.UID = iUid;
                                            improperMailInfo.FolderName = folderName;
                                            improperMailInfo.FolderId = folderId;
                                            improperMailInfo.FolderPath = item.m_strFolderPath;
                                            improperMailInfo.Unread = item.UnRead;
                                            listKey = mailId.GetUniqueID();
                                            lock (m_InvalidMailList)
                                            {
                                                // For a duplicate unique ID, the first
                                                // ImproperMailInfo stays in the list.
                                                if (!m_InvalidMailList.ContainsKey(listKey))
                                                {
                                                    m_InvalidMailList.Add(listKey, improperMailInfo);
                                                }
                                            }
                                            improperMailInfo = null;
                                            listKey = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            m_objLogFile.LogError(CLASS_NAME, " [iterateMailIDList: While adding improper mail to list] ", ex);
                                        }
                                    }
                                    item = null;
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, " [iterateMailIDList] ", ex);
                                    // Any exception while handling this mail records the UID
                                    // through AddUidInvalidList, and the loop moves on to the next
                                    // UID.
                                    AddUidInvalidList(folderName, folderId, mailFilePath, mailId, iUid);
                                }
                                mailId = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, " iterateMailIDList::forach loop :: ", ex);
                        }
                    }
                    finally
                    {
                        try
                        {
                            // Cleanup runs in this order: logout, stream close, then socket close.
                            // Errors are swallowed so that a failed cleanup does not stop the next
                            // UID.
                            logout(sslStream, 1);

                            if (sslStream != null)
                            {
                                sslStream.Close();
                                sslStream.Dispose();
                                sslStream = null;
                            }
                            CloseTCPForEmail(ref tcpClient);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " iterateMailIDList:::: ", ex);
            }
            finally
            {
                // Only local references are cleared here; shared fields set at the start stay as
                // they are.
                try
                {
                    responseParams = null;
                    mailIDDictionary = null;
                    objMailManipulator = null;
                    p_ThreadObj = null;
                    mailId = null;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, " iterateMailIDList::finally:: ", ex);
                }
            }
        }

        /// <summary>
        /// CloseTCPForEmail
        /// </summary>
        /// <param name="p_tcpClient"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CloseTCPForEmail(ref TcpClient p_tcpClient)
        {
            // Only the connected branch and the catch set the caller's variable to null. When the
            // client is not connected, the socket is closed but the reference is kept.
            string strMethodName = "[ CloseTCPForEmail ] ";
            try
            {
                if (p_tcpClient != null && !p_tcpClient.Connected)
                {
                    p_tcpClient.Client.Close();
                }

                // Disconnect(false) closes the socket without allowing it to be reused, before the
                // socket, the stream and the client are closed.
                if (p_tcpClient != null && p_tcpClient.Connected)
                {
                    p_tcpClient.Client.Disconnect(false);
                    p_tcpClient.Client.Close(); ;
                    p_tcpClient.GetStream().Close();
                    p_tcpClient.Close();
                    p_tcpClient = null;
                }

            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, exception);
                p_tcpClient = null;

            }
        }

        /// <summary>
        /// Builds a Mail from a saved .eml file. IsSuccess becomes true only after
        /// MailHeaderPropertiesMapping returns without an exception. The caller passes its folder
        /// path as folderName, and the same value ends up in item.m_strFolderPath.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Mail ProcessMail(string emlFileName, string folderName, MailID mailid,
                            bool raiseEvent, AttachFilterOptions filterOption, bool DownloadOnlyHeaders,
                            MailManipulator mailProcessing, out bool IsSuccess)
        {
            Mail item = null;
            IsSuccess = false;
            try
            {
                if (m_bStopProcess)
                {
                    IsSuccess = false;
                    LastErrorCode = ErrorCode_Messages.StopProcessing;
                    return null;
                }

                // An earlier NetworkNotAvaliable or NoMailFound code stops parsing, even if the
                // network is back.
                if (LastErrorCode == ErrorCode_Messages.NetworkNotAvaliable
                    || LastErrorCode == ErrorCode_Messages.NoMailFound)
                    return null;

                if (!InternetConnectionCheck())
                {
                    if (eveNetworkFailure != null)
                        eveNetworkFailure("", LastErrorCode.ToString());
                    return null;
                }


                mailProcessing.m_objMail.m_objMailID = mailid;
                mailProcessing.m_objMail.m_strEMLFilePath = emlFileName;

                mailProcessing.m_objMail.m_objIPMClassType = IPMClassType.MAIL;

                // Reads the .eml file at emlFileName and fills mailProcessing.m_objMail with its
                // header properties, using m_DestinationPath set by iterateMailIDList.
                mailProcessing.MailHeaderPropertiesMapping(emlFileName, folderName, m_DestinationPath, filterOption);
                item = mailProcessing.m_objMail;
                // The manipulator's reference is cleared so the returned Mail is held only by the
                // caller.
                mailProcessing.m_objMail = null;
                item.m_strFolderPath = folderName;
                IsSuccess = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " [ProcessMail] ", ex);
            }
            mailProcessing = null;
            return item;
        }

        /// <summary>
        /// Thread entry point. The finally decrements m_intThreadCounter and signals
        /// m_ManualResetEvent on every exit path, including the early returns and exceptions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void startIteration(object state)
        {
            try
            {
                if (m_bStopProcess)
                {
                    LastErrorCode = ErrorCode_Messages.StopProcessing;
                    return;
                }

                if (!InternetConnectionCheck())
                {
                    if (eveNetworkFailure != null)
                        eveNetworkFailure("", LastErrorCode.ToString());
                    LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                    return;
                }

                if (m_IsDemo)
                    if (m_DemoMailCount >= 100)
                    {
                        LastErrorCode = ErrorCode_Messages.Demo_Download_Completed;
                        return;
                    }

                iterateMailIDList(state);

            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "startIteration() :", exception);
            }
            finally
            {
                // The stop flag is applied again after the iteration, so LastErrorCode ends as
                // StopProcessing even if a later step overwrote it.
                if (m_bStopProcess)
                    LastErrorCode = ErrorCode_Messages.StopProcessing;
                // Interlocked keeps the decrement atomic when several download threads finish at
                // the same time.
                Interlocked.Decrement(ref m_intThreadCounter);
                m_ManualResetEvent.Set();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void fetchEmail(object p_objThreadData)
        {
            try
            {
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "fetchEmail() :", exception);
            }
            finally
            {
                Interlocked.Decrement(ref m_intThreadCounter);
                m_ManualResetEvent.Set();
            }
        }

        /// <summary>
        /// The return value is the TLS handshake result, not the LOGIN result. A rejected LOGIN is
        /// reported only through LastErrorCode AuthenticationFailed and the log.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool AuthenticateAndLoginforEmail(ref TcpClient p_tcpClient, ref SslStream p_SslStream)
        {
            string strMethodName = "AuthenticateAndLoginforEmail";
            int i = 0;
            bool AuthenticateSuccess = false;
            string readResponse = null;
            var retVal = false;
            ReceiveResponseParams objresponse = null;
            try
            {
                if (!InternetConnectionCheck())
                {
                    if (eveNetworkFailure != null)
                        eveNetworkFailure("", LastErrorCode.ToString());
                    LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                    return retVal;
                }

                // The handshake is tried at most twice: once here and once more if this attempt
                // fails.
                AuthenticateSuccess = AuthenticateASClient(ref p_SslStream, 1);

                if (!AuthenticateSuccess)
                {
                    i = i + 1;
                    if (AuthenticateASClient(ref p_SslStream, 1))
                    {
                        AuthenticateSuccess = true;
                        i = RETRY_DOWNLOADING_COUNT;
                    }
                }

                if (AuthenticateSuccess)
                {
                    objresponse = new ReceiveResponseParams();
                    // An empty command makes receiveResponseForEmail skip the write and read only
                    // the greeting the server sends on connect, with chkforOK_MSG false.
                    objresponse.command = "";
                    objresponse.ssl = p_SslStream;
                    objresponse.bAppendDataTofile = false;
                    receiveResponseForEmail(ref p_tcpClient, objresponse);
                    objresponse = null;
                    objresponse = new ReceiveResponseParams();
                    // The password is sent as a quoted string with escaping. For example, a"b\c is
                    // sent as "a\"b\\c". The user name is inserted as it stands.
                    objresponse.command = "$ LOGIN " + m_sUserName + " \"" + EscapeQuotedString(m_sPassword) + "\"\r\n";
                    objresponse.ssl = p_SslStream;
                    objresponse.bAppendDataTofile = false;
                    readResponse = receiveResponseForEmail(ref p_tcpClient, objresponse);
                    retVal = chkForSuccessfulResponse(readResponse);

                    // The LOGIN reply text from receiveResponseForEmail is judged by
                    // chkForSuccessfulResponse.
                    if (!retVal)
                    {
                        LastErrorCode = ErrorCode_Messages.AuthenticationFailed;
                        m_objLogFile.LogError(CLASS_NAME, strMethodName,
                            "XXXXXXXXXXXXXXXXXXXXXX  Login Failed XXXXXXXXXXXXXXXXXXXXXX");
                    }
                }
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, strMethodName,
                           "XXXXXXXXXXXXXXXXXXXXXX  AuthenticateASClient failed XXXXXXXXXXXXXXXXXXXXXX");
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "AuthenticateAndLoginforEmail", objEx);
                m_objLogFile.LogError(CLASS_NAME, "StackTrace :: ", objEx.StackTrace);
            }
            return AuthenticateSuccess;
        }

        /// <summary>
        /// Escapes backslashes and double quotes for use inside an IMAP quoted string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeQuotedString(string value)
        {
            // A null value gives null.
            if (value == null)
                return null;
            // Backslashes must be doubled before quotes are escaped. In the other order, ab"c
            // would become ab\"c and then ab\\"c, which ends the quoted string early.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// CreateTCPForEmails
        /// </summary>
        /// <param name="p_tcpClient"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateTCPForEmails(ref TcpClient p_tcpClient)
        {
            // Opens a new TcpClient to m_hostName on PortNumber. Any client already held in
            // p_tcpClient is closed first through CloseTCPForEmail.
            string strMethodName = "[ CreateTCPForEmils ] ";

            try
            {
                if (!InternetConnectionCheck())
                {
                    if (eveNetworkFailure != null)
                        eveNetworkFailure("", LastErrorCode.ToString());
                    LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                    return;
                }
                CloseTCPForEmail(ref p_tcpClient);
                // The TcpClient constructor connects synchronously, so an unreachable host throws
                // here and is handled by the catch.
                p_tcpClient = new TcpClient(m_hostName, PortNumber);
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, exception);
                InternetConnectionCheck();
            }
        }


        /// <summary>
        /// Sends one IMAP command and reads its reply into p_responseParams through
        /// GetDownloadedStringEmail. It returns DownloadingString from p_responseParams, including
        /// after a caught exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string receiveResponseForEmail(ref TcpClient p_tcpClient, ReceiveResponseParams p_responseParams)
        {
            string strMethodName = "[ receiveResponseForEmail ]";
            byte[] sendBytes;
            try
            {
                // An empty command means read only; nothing is written, and chkforOK_MSG is set
                // false below.
                if (p_responseParams.command != "")
                {

                    if (!InternetConnectionCheck())
                    {
                        if (eveNetworkFailure != null)
                            eveNetworkFailure("", LastErrorCode.ToString());
                        LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                        return null;
                    }
                    // When the client is disconnected or the stream cannot be written, result is
                    // set false and no reply is read.
                    if (p_tcpClient.Connected && p_responseParams.ssl.CanWrite)
                    {
                        sendBytes = Encoding.ASCII.GetBytes(p_responseParams.command);

                        if (p_responseParams.ssl.CanWrite)
                        {
                            // lockThis serialises writes on this instance, so commands sent from
                            // several threads are not interleaved on a shared stream.
                            lock (lockThis)
                            {
                                p_responseParams.ssl.Write(sendBytes, 0, sendBytes.Length);
                            }
                        }
                    }
                    else
                    {
                        InternetConnectionCheck();
                        p_responseParams.result = false;
                        return null;
                    }
                }
                // Flush runs for both sent and read-only calls.
                p_responseParams.ssl.Flush();
                if (p_responseParams.command != "")
                    p_responseParams.chkforOK_MSG = true;
                else
                    p_responseParams.chkforOK_MSG = false;
                bool flag = false;
                // When the demo cap is reached, the method returns before reading the reply.
                if (m_IsDemo)
                    if (m_DemoMailCount >= 100)
                    {
                        LastErrorCode = ErrorCode_Messages.Demo_Download_Completed;
                        return p_responseParams.DownloadingString;
                    }
                // chkforOK_MSG, set above, tells the reader whether to expect a tagged OK line
                // (after a sent command) or only untagged data (greeting). The flag output is not
                // used.
                GetDownloadedStringEmail(ref p_tcpClient, p_responseParams, out flag);

            }
            catch (Exception exception)
            {
                // An exception marks the call as failed while still returning whatever
                // DownloadingString holds.
                p_responseParams.result = false;
                m_objLogFile.LogError(CLASS_NAME, strMethodName, exception);
            }
            sendBytes = null;
            return p_responseParams.DownloadingString;
        }

     
        #endregion
    }
}

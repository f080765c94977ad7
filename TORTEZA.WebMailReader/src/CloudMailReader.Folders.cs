/*
 * Implements the IMAP side of a cloud mail reader over a TLS stream: the TLS handshake, sending
 * "$"-tagged commands and collecting their replies, listing folders, decoding modified UTF-7
 * folder names, picking a throttle value and driving per-folder downloads. receiveResponse writes
 * a command and hands the same ReceiveResponseParams to GetDownloadedString, which reads chunks
 * until a tagged OK, an error marker or a stop condition, then either appends the text to a file
 * or stores it on the parameters. Shared fields such as m_bStopProcess, LastErrorCode, lockThis
 * and m_tcpClient are tested or set throughout, so a stop request or a network error code set by
 * one method makes later calls return early. Folder downloads open their own connection and record
 * their outcome in LastErrorCode, which processFolderItems reads to decide whether to raise the
 * completion event.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;

using Logger;
using TORTEZA.Reader.Reader2;
using TORTEZA.Reader.Reader2.ICloudReader;

using TORTEZA.SysMessagingItems;
using TORTEZA.Reader;
using TORTEZA.MailExaminerCommon;



namespace TORTEZA.WebMailReader
{
	public partial class CloudMailReader : ICloudReader 
	{
		/// <summary>
		/// Runs the TLS client handshake against m_hostName only when AttemptToAuthenticateCnt is 4
		/// or less; a count of 5 or more returns false without trying. Failures are swallowed and
		/// return false, and they are logged only when the count is 4 or higher, so a caller
		/// retrying from a low count sees silent failures until its last tries.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool AuthenticateASClient(ref SslStream sslStream, int AttemptToAuthenticateCnt)
		{
			bool bIsAuthenticated = false;
			try
			{
                // The delegate is created once and kept in m_objCertValidationCallback, so every
                // call assigns the same instance.
                if (m_objCertValidationCallback == null)
                {
                    m_objCertValidationCallback = ValidateServerCertificate;
                }
                // ServerCertificateValidationCallback is static on ServicePointManager, so this
                // assignment is process-wide for connections that consult it.
                ServicePointManager.ServerCertificateValidationCallback = m_objCertValidationCallback;
                
				m_objLogFile.LogInformation(CLASS_NAME + "  --AuthenticateASClient-- In AuthenticateASClient method.");
				if (m_bStopProcess)
				{
					LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
					return false;
				}
               
                if (AttemptToAuthenticateCnt <= 4)
                {
                    sslStream.AuthenticateAsClient(m_hostName);
                    bIsAuthenticated = true;
                }
			}
			catch (Exception ex)
			{
				if(AttemptToAuthenticateCnt >= 4)
					m_objLogFile.LogError(CLASS_NAME, " AuthenticateASClient ", ex);
			}
			m_objLogFile.LogInformation(CLASS_NAME + "  --AuthenticateASClient-- out AuthenticateASClient method.");
			return bIsAuthenticated;
		}


		/// <summary>
		/// Sends responseParams.command as ASCII on the TLS stream, reads the reply through
		/// GetDownloadedString with the same parameter object, and returns its DownloadingString. A
		/// stop request, an earlier network error code or a failed connectivity check returns null
		/// before anything is written. When the reply goes to a file, the returned string is
		/// whatever DownloadingString already held, because GetDownloadedString does not set it in
		/// that mode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string receiveResponse(ReceiveResponseParams responseParams)
		{
			string strProcedureName = "[ receiveResponse ]";
			byte[] bytes;
			try
			{
                if (m_bStopProcess)
                {
                    LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
                    return null;
                }

				// These network codes persist: once any method sets one, every later call returns
				// null here until LastErrorCode is replaced, for example by checkInternet.
				if (LastErrorCode == ErrorCode_Messages.NetworkNorAvaliable || LastErrorCode == ErrorCode_Messages.NetworkFaulty)
				{
					return null;
				}
				if (!InternetConnectionCheck())
				{
					if (eveNetworkFailure !=null)
					eveNetworkFailure("", LastErrorCode.ToString());
					return null;
				}
				if (responseParams.command != "")
				{
					// Writing needs both a connected TcpClient and a writable stream; otherwise
					// result is set false and null is returned without reading.
					if (m_tcpClient.Connected && responseParams.ssl.CanWrite)
					{
						bytes = Encoding.ASCII.GetBytes(responseParams.command);
						// lockThis is also held around each Read in GetDownloadedString, so a
						// Write here and a Read there never run at the same time.
						if (responseParams.ssl.CanWrite)
							lock(lockThis)
							{
								responseParams.ssl.Write(bytes, 0, bytes.Length);
							}
					}
					else
					{
						m_objLogFile.LogInformation("tcp connection is not available so set  responseParams.result  is false.");
						responseParams.result = false;
						return null;

					}
				}
				responseParams.ssl.Flush();
				// chkforOK_MSG tells GetDownloadedString whether to keep reading until a tagged
				// reply; with an empty command it reads one chunk and breaks before appending it,
				// which leaves an empty result.
				if (responseParams.command != "")
					responseParams.chkforOK_MSG = true;
				else
					responseParams.chkforOK_MSG = false;

				bool readMore = false;
				GetDownloadedString(responseParams, out readMore);
			}
			catch (Exception ex)
			{
				// Any exception marks the request failed; the method still returns
				// DownloadingString rather than null.
				responseParams.result = false;
				m_objLogFile.LogError(CLASS_NAME, strProcedureName, ex);
			}
			bytes = null;
			m_objLogFile.LogInformation(CLASS_NAME + " " + strProcedureName + " Out receiveResponse Method.");
			return responseParams.DownloadingString;
		}


		/// <summary>
		/// Waits for connectivity to return: when the check fails it runs up to three rounds, each
		/// reporting 1 through eGetPercentage, sleeping 10 seconds and checking again, about 30
		/// seconds in all when the network stays down. On recovery it reports 0 and sets
		/// LastErrorCode to Other, which replaces the network code that other methods test, and
		/// leaves the loop. If the network is already up it returns at once without touching
		/// LastErrorCode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void checkInternet()
		{
			try
			{
				if (!InternetConnectionCheck())
				{
					int nLoopCount = 0;
					int nFlag = 1;
					bool b_WhileLoopBreakFlg = false;
					do
					{
						try
						{
							// nFlag stays 1 until recovery, so NetworkNorAvaliable is set again at
							// the start of each round.
							if (nFlag == 1)
								LastErrorCode = ErrorCode_Messages.NetworkNorAvaliable;
							if (eGetPercentage !=null)
							eGetPercentage(nFlag);
							System.Threading.Thread.Sleep(10000);
							if (b_WhileLoopBreakFlg = InternetConnectionCheck())
							{
								nFlag = 0;
								if (nFlag == 0)
									LastErrorCode = ErrorCode_Messages.Other;
								if (eGetPercentage !=null)
								eGetPercentage(nFlag);
								break;
							}
							nLoopCount++;
						}
						catch (Exception ex)
						{
							m_objLogFile.LogError(CLASS_NAME, "checkInternet()  loop  ::", ex);
						}

					} while (!b_WhileLoopBreakFlg && nLoopCount < 3);
				}

			}
			catch (Exception ex)
			{
				m_objLogFile.LogError(CLASS_NAME, "checkInternet", ex);
			}
		}


		/// <summary>
		/// Reads the reply to the command in param into a StringBuilder, one chunk at a time,
		/// decoding each chunk as ASCII. Reading ends on a chunk containing "$ OK", on a "$ BAD" or
		/// "$ NO" reply (result false), on a quota or system-error BYE (isMailProper false), on
		/// repeated zero-byte reads, on a stop request or lost network, or after one chunk when
		/// chkforOK_MSG is false. The text then goes to param.fileName when the file flag,
		/// isMailProper and result are all true, and otherwise to param.DownloadingString. Any
		/// exception sets result false and RetryDownloading true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetDownloadedString(ReceiveResponseParams param, out bool ReadMore)
		{
			string strProcedureName = "[ GetDownloadedString1 ] ";
			byte[] buffer;
			string replyString = null;
            System.IO.StreamWriter writer = null;
            int readsize = -1;
			ReadMore = false;
			int BufferLength = 0;
            System.IO.FileInfo fInfo = null;
            StringBuilder strData = new StringBuilder();
			try
			{
				m_objLogFile.LogInformation(CLASS_NAME + " GetDownloadedString In GetDownloadedString Method.");
				InternetConnectionCheck();
                if (m_bStopProcess)
                {
                    LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
                     return;
                }
				if (LastErrorCode == ErrorCode_Messages.NetworkNorAvaliable || LastErrorCode == ErrorCode_Messages.NetworkFaulty)
				{
					return;
				}
				if (!InternetConnectionCheck())
				{
					if (eveNetworkFailure!=null)
					eveNetworkFailure("", LastErrorCode.ToString());
					return;
				}
                // Each Read returns at most this many bytes; the one buffer is reused for every
                // chunk and zeroed after each.
                BufferLength = 1024000;
                buffer = new byte[BufferLength];
				while (param.ssl.CanRead == true)
				{
                    if (m_bStopProcess)
                    {
                        LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
                        break;
                    }
					// Tested before every read so that a network code set elsewhere during a long
					// reply also ends this loop.
					if (LastErrorCode == ErrorCode_Messages.NetworkNorAvaliable || LastErrorCode == ErrorCode_Messages.NetworkFaulty)
					{
						break;
					}
					if (param.ssl.CanRead)
					{
						if (!InternetConnectionCheck())
						{
							if (eveNetworkFailure !=null)
								eveNetworkFailure("", LastErrorCode.ToString());
							break;
						}
						lock (lockThis)
						{
							try
							{
								// Read blocks until data arrives or ssl.ReadTimeout expires;
								// DownloadSelectedFolderMails sets that timeout to
								// RECEIVE_tIMEOUT.
								readsize = param.ssl.Read(buffer, 0, BufferLength);
							}
							catch (System.IO.IOException ex)
							{
								// Only this specific timeout message gets one second read. Any
								// other IOException, or a failure on the retry, fails the request
								// through the catch below.
								if (ex.Message.Contains("Unable to read data from the transport connection: A connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond"))
								{
									readsize = param.ssl.Read(buffer, 0, BufferLength);
								}
								else
									throw;
							}
						}
					}
					// With chkforOK_MSG false the chunk just read is dropped, not appended.
					if (!param.chkforOK_MSG)
					{
						break;
					}
					// Markers are searched for in the current chunk alone, not in the text
					// gathered so far.
					if (readsize > 0)
					{
						replyString = Encoding.ASCII.GetString(buffer, 0, readsize);
						// Appending the data into string builder.
						strData.Append(replyString);
						// Checking to stop reading the response.
						if (!replyString.Contains("$ OK"))
						{
							// The NO test lowercases the chunk, so "$ NO" matches in any letter
							// case, while BAD must be upper case. Setting result false also keeps
							// the text out of the file below.
							if (replyString.Contains("$ BAD Invalid Arguments") || replyString.Contains("$ BAD ") || replyString.ToLower().Contains("$ no"))
							{
								m_objLogFile.LogError(CLASS_NAME, "replyString ::  ", replyString);
								param.result = false;
								break;
							}
							// Both BYE cases clear isMailProper, which also blocks the file write;
							// only the system-error case asks for the connection to be closed by
							// force.
							if (replyString.Contains("BYE [OVERQUOTA] Account exceeded command or bandwidth limits"))
							{
								m_objLogFile.LogError(CLASS_NAME, "replyString ::  ", replyString);
								param.isMailProper = false;
								break;
							}
							if (replyString.Contains("* BYE System Error") || replyString.Contains("NO System Error (Failure)"))
							{
								m_objLogFile.LogError(CLASS_NAME, "replyString ::  ", replyString);
								param.isForceFullyCloseConnection = true;
								param.isMailProper = false;
								break;
							}
						}
						else
						{
							break;
						}
					}
					else
					{
						// A zero-byte read on a connected client is counted in
						// m_NumberOf_Zero_Bytes_occur, a field that keeps its value across calls;
						// on reaching DETECT_BAD_DATA_ATTEMPT_COUNT it is reset and the mail is
						// given up. A zero read while disconnected, or any size below zero, ends
						// the loop at once.
						if (m_tcpClient.Connected && readsize == 0)
						{
							m_NumberOf_Zero_Bytes_occur++;
							if (m_NumberOf_Zero_Bytes_occur >= DETECT_BAD_DATA_ATTEMPT_COUNT)// To handle Infinite Loop.
							{
								m_NumberOf_Zero_Bytes_occur = 0;
								m_objLogFile.LogError(CLASS_NAME, strProcedureName + "[Mail Skip because of zero bytes read::] \nCommand is:" + param.command, "");
								param.isMailProper = false;
								break;
							}
						}
						else
							break;
					}
                   Array.Clear(buffer, 0, buffer.Length);
				}
				// When any of the three flags is false the text goes to DownloadingString instead,
				// which includes a failed reply that was meant for a file.
				if (param.bAppendDataTofile == true && param.isMailProper == true && param.result == true)
				{
					m_objLogFile.LogInformation("in write eml file");
					// Only the first matching closing form is removed, at its last position, and
					// the removal takes the ")" ending the FETCH response with it: "...body)\r\n$
					// OK Success\r\n" misses the first form, matches the second and leaves
					// "...body\r\n".
					if (strData.ToString().Contains(")$ OK Success"))
						strData.Remove(strData.ToString().LastIndexOf(")$ OK Success"), ")$ OK Success".Length);
					else if (strData.ToString().Contains(")\r\n$ OK Success"))
						strData.Remove(strData.ToString().LastIndexOf(")\r\n$ OK Success"), ")\r\n$ OK Success".Length);
					else if (strData.ToString().Contains(")\r\n$ OK UID FETCH completed"))
						strData.Remove(strData.ToString().LastIndexOf(")\r\n$ OK UID FETCH completed"), ")\r\n$ OK UID FETCH completed".Length);
					// Only one "[THROTTLED]" marker, the last, is removed.
					if (strData.ToString().Contains("[THROTTLED]"))
						strData.Remove(strData.ToString().LastIndexOf("[THROTTLED]"), "[THROTTLED]".Length);

                    // A failure creating the directory is only logged; if the directory is still
                    // missing, the StreamWriter below throws and the outer catch marks the request
                    // for retry.
                    try
                    {
                        fInfo = new System.IO.FileInfo(param.fileName);

                        if (!fInfo.Directory.Exists)
                            System.IO.Directory.CreateDirectory(fInfo.Directory.FullName);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, strProcedureName + "[while creating the directory at temporary]", ex);
                    }

                    // The writer opens in append mode, so repeated calls with the same fileName
                    // add to one file.
                    writer = new System.IO.StreamWriter(param.fileName, true);
                    writer.Write(strData.ToString());
                    writer.Flush();
                    writer.BaseStream.Flush();
                    writer.Close();
                    writer.Dispose();
                    fInfo = null;
                    writer = null;

                    // GetTotalMemory returns bytes, so dividing by 1024 twice gives megabytes; a
                    // full collection is forced after any file write while the managed heap is
                    // over 500 MB.
                    if (GC.GetTotalMemory(false) / 1024 / 1024 > 500)
                        GC.Collect();

                    m_objLogFile.LogInformation("File Write successfully :: " + param.fileName);
				}
				else
				{
                    param.DownloadingString = strData.ToString();
					m_objLogFile.LogInformation(CLASS_NAME + " " + strProcedureName + " " + System.Threading.Thread.CurrentThread.ManagedThreadId + " Log9" );
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError(CLASS_NAME, strProcedureName, ex);
				buffer = null;
				param.result = false;
				ReadMore = false;
				// A failed read is reported only through these fields; callers test
				// RetryDownloading and result to decide what to do.
				param.RetryDownloading = true;
			}
            finally
            {
                strData = null;
                buffer = null;
                replyString = null; 
                // A write that failed leaves the writer open; it is closed here.
                if (writer != null)
                    writer.Dispose();
                writer = null;
            }
			m_objLogFile.LogInformation("Out GetDownloadString1 :: ");
		}

		/// <summary>
		/// Returns the ThrottleValue of the first entry in m_ThrottleValueList whose StartTime to
		/// EndTime window, inclusive at both ends, contains the current local time. With no list,
		/// an empty list or no matching window, it falls back to CalculateThrottleValue(0, 0), and
		/// an exception is logged and yields 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetThrottleValue()
		{
			int nThrottleValue = 0;
			bool bThrottleValueFound = false;
			try
			{
				m_objLogFile.LogInformation(CLASS_NAME + " GetThrottleValue In GetThrottleValue Method.");
				if (m_ThrottleValueList != null && m_ThrottleValueList.Count > 0)
				{
					foreach (ThrottleEntry ThrottleEntry in m_ThrottleValueList)
					{
						if (ThrottleEntry.StartTime <= System.DateTime.Now && System.DateTime.Now <= ThrottleEntry.EndTime)
						{
							nThrottleValue = ThrottleEntry.ThrottleValue;
							bThrottleValueFound = true;
							break;
						}
					}
					if (!bThrottleValueFound)
						nThrottleValue = CalculateThrottleValue(0, 0);
				}
				else
					nThrottleValue = CalculateThrottleValue(0, 0);
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError(CLASS_NAME, "GetThrottleValue", ex);
			}
			m_objLogFile.LogInformation(CLASS_NAME + " GetThrottleValue Out GetThrottleValue Method.");
			return nThrottleValue;
		}

		/// <summary>
		/// Convert from modified UTF-7 String to UNICODE String
		/// </summary>
		/// <param name="str"> the modified UTF-7 string</param>
		/// <returns> return the Unicode string</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string FromModifiedUTF7String(string str)
		{
			// Strings without '&' are returned before the stop check, so a stop request yields
			// null only for strings that need decoding.
			if (!str.Contains("&"))
				return str;
			if (m_bStopProcess)
			{
				LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
				return null;
			}
			// Encoding.ASCII turns any non-ASCII character into '?', which then passes through
			// unchanged as a literal.
			byte[] arrChar = Encoding.ASCII.GetBytes(str);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < arrChar.Length; i++)
			{
				if (arrChar[i] != '&')
				{
					sb.Append((char)arrChar[i]);
					continue;
				}
				// A '&' at the very end has nothing to decode and is rejected with
				// FormatException.
				if (arrChar.Length <= ++i)
					throw new System.FormatException("incorrect form");
				// "&-" is the escape for a literal '&'.
				if (arrChar[i] == '-')
				{
					sb.Append('&');
					continue;
				}
				StringBuilder subSb = new StringBuilder();
				// Collects base64 characters up to the closing '-', which the outer loop's i++
				// then steps past; with no '-', everything to the end of the string is decoded.
				for (; i < arrChar.Length; ++i)
				{
					if (arrChar[i] == '-')
					{
						break;
					}
					subSb.Append((char)arrChar[i]);
				}
				// Example: "Caf&AOk-" yields "Caf", then "AOk" decodes to the UTF-16 bytes 00 E9,
				// giving "Café".
				sb.Append(FromModifiedUTF7(subSb.ToString()));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Modified UTF-7 carries UTF-16 code units in big-endian order, hence BigEndianUnicode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		string FromModifiedUTF7(String str)
		{
			return Encoding.BigEndianUnicode.GetString(FromModifiedBase64(str));
		}

		/// <summary>
		/// Modified base64 uses ',' where standard base64 uses '/' and omits '=' padding, so both
		/// are restored before Convert.FromBase64String.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		byte[] FromModifiedBase64(String str)
		{
			str = str.Replace(',', '/');
			// -length & 3 is the number of '=' needed to reach a multiple of 4: length 3 gives 1,
			// length 2 gives 2, length 0 gives 0. A length with remainder 1 gives 3, which base64
			// never needs, so it is rejected as malformed.
			int numberOfPadding = -str.Length & 3;
			if (numberOfPadding == 4)
				return System.Convert.FromBase64String(str);
			if (numberOfPadding == 3)
				throw new System.FormatException("incorrect form");
			return System.Convert.FromBase64String(str + new string('=', numberOfPadding));
		}


		/// <summary>
		/// Sends LIST "" "*" and appends the parsed folder names to mailBoxList without clearing it
		/// first. A null reply throws in the first Regex.Replace and is only logged, and a failure
		/// on one folder line is logged without stopping the others.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetAllFolders(SslStream ssl, ref List<string> mailBoxList)
		{
			string strProcedureName = " [ GetAllMailBoxes ] ";
			string[] arrTokenizedString = null;
			string strReply = null;
			string strBoxName = null;
			ReceiveResponseParams resParam = null;
			try
			{
				m_objLogFile.LogInformation(CLASS_NAME + " GetAllFolders In GetAllFolders method.");
				if (m_bStopProcess)
					return;
				resParam = new ReceiveResponseParams();
				resParam.command = "$ LIST \"\" \"*\"" + "\r\n";
				resParam.ssl = ssl;
				resParam.bAppendDataTofile = false;
				strReply = receiveResponse(resParam);
				// A timed closing line ("List completed (0.001 + 0.000 secs).") becomes the plain one.
				strReply = System.Text.RegularExpressions.Regex.Replace(strReply, @" \([0-9.+ ]+secs\)\.", ".");
				m_objLogFile.LogInformation(CLASS_NAME + " Folders   Response is  :: " + strReply);
                
				// Closing status lines differ between servers; each form is tested on its own, so
				// more than one may be stripped.
				if (strReply.Contains("$ OK Success"))
					strReply = strReply.Replace("$ OK Success", "").Trim();
				if (strReply.EndsWith("[THROTTLED]"))
					strReply = strReply.Replace("[THROTTLED]", "").Trim();
				if (strReply.EndsWith("$ OK LIST completed"))
					strReply = strReply.Replace("$ OK LIST completed", "").Trim();
				if (strReply.EndsWith("\r\n$ OK Completed\r\n"))
					strReply = strReply.Replace("\r\n$ OK Completed\r\n", "").Trim();
				if (strReply.EndsWith("$ OK List completed.\r\n"))
					strReply = strReply.Replace("$ OK List completed.\r\n", "").Trim();
				strReply = strReply.Trim();
				// Splitting the response in to array 
				arrTokenizedString = System.Text.RegularExpressions.Regex.Split(strReply, "LIST");
				foreach (string strLine in arrTokenizedString)
				{
					try
					{
                        if (m_bStopProcess)
                        {
                            LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
                            break;
                        }

						strBoxName = null;
						// With a "/" delimiter the name follows it: the example piece becomes
						// `"INBOX"\r\n*`, then the trailing '*' and whitespace are trimmed, the
						// leading quote dropped and the closing quote cut, giving INBOX.
						if (strLine.Contains("\"/\""))
						{
							strBoxName = strLine.Substring(strLine.IndexOf("\"/\""));
							strBoxName = strBoxName.Replace("\"/\"", "").Trim();
							strBoxName = strBoxName.TrimEnd('*').Trim();
							strBoxName = strBoxName.TrimStart('\"');
							if (strBoxName.EndsWith("["))
								strBoxName = strBoxName.Remove(strBoxName.LastIndexOf("["), 1).Trim();

							if (strBoxName.Contains("$ OK"))
								strBoxName = strBoxName.Replace("$ OK", "").Trim();

							if (strBoxName.EndsWith("\""))
							{
								int findex = strBoxName.LastIndexOf("\"");
								strBoxName = strBoxName.Substring(0, findex);
							}
							//// [Proper_Folder_Structure]Proper Folder Structure.
							if (m_downLoadParams.IsDownloadAll_MAIL == false)
							{
								string strFolderName = null;
								// When IsDownloadAll_MAIL is false, a folder whose attribute text
								// before the delimiter is exactly ` (\All \HasNoChildren) ` is
								// skipped; \All is the IMAP special-use attribute for a folder
								// that holds every message.
								strFolderName = strLine.Substring(0, strLine.IndexOf("\"/\""));
								if (" (\\All \\HasNoChildren) " == strFolderName)
								{
									continue;
								}
							}
							mailBoxList.Add(strBoxName);
						}
						else
						{
							// For other delimiters the pattern matches a quote, any one character
							// and a quote, so the name is element 1 of the split; a piece without
							// such a delimiter throws IndexOutOfRangeException, which is logged
							// for that piece only.
							strBoxName = strLine;
							if (strBoxName.Equals("*"))
							{
								continue;
							}
							strBoxName = strBoxName.TrimEnd('*');

							string[] arrMailBox = System.Text.RegularExpressions.Regex.Split(strBoxName, "\".\"");
							strBoxName = arrMailBox[1];
							strBoxName = strBoxName.Replace("\r\n", "");
							strBoxName = strBoxName.Trim();
							if (strBoxName.EndsWith("*"))
							{
								strBoxName = strBoxName.TrimEnd('*');
							}
							strBoxName = strBoxName.Trim(new Char[] { '\"' });
							mailBoxList.Add(strBoxName);

						}

					}
					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, strProcedureName + "::foreach :: ", ex);
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError(CLASS_NAME, strProcedureName, ex);
			}
			arrTokenizedString = null;
			strReply = null;
			resParam = null;
			m_objLogFile.LogInformation(CLASS_NAME + " GetAllFolders Out GetAllFolders method.");
		}

		/// <summary>
		/// ICloudReader entry point; returns the number of mails delivered for the folder by
		/// processFolderItems.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public uint GetFolderItems(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.FolderID p_objFolderIds)
		{
			return	processFolderItems(p_objGetParams, p_objFolderIds);
		}
		/// <summary>
		/// In an S_E_T_U_P scan it downloads the folder through DownloadSelectedFolderMails and
		/// counts the rise in m_DemoMailCount during that call, e.g. 120 before and 135 after gives
		/// 15. Otherwise it walks the UIDs cached in the folder's MailList, builds each mail with
		/// ProcessMAIL and counts only mails handed to an eGetMail subscriber.
		/// eFolderItemsCompletion is raised only when LastErrorCode ends as DownloadCompleted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private uint processFolderItems(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.FolderID p_objFolderIds)
		{
			uint nTotalMailCnt = 0;
			Mail objMail = null;
			MailID objMailId = null;
			ClsFolderCompletion objFolderComple = null;
			try
			{
				objFolderComple = new ClsFolderCompletion();
				if (m_downLoadParams.m_objScanType.Equals(ScanType.S_E_T_U_P))
				{
					// The folder's count is the mails delivered while it downloads.
					nTotalMailCnt = (uint)m_DemoMailCount;
					DownloadSelectedFolderMails(p_objFolderIds, p_objGetParams);
					nTotalMailCnt = (uint)m_DemoMailCount - nTotalMailCnt;
				}
				else
				{

                    if (m_bStopProcess)
                    {
                        LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
                        return nTotalMailCnt;
                    }
					// An unknown folder ID counts 0 but still reaches the completion logic below;
					// a folder with a null MailList returns 0 before it.
					if (m_folderList.ContainsKey(p_objFolderIds.m_strFolderID))
					{
						if (m_folderList[p_objFolderIds.m_strFolderID].MailList == null)
							return 0;
						foreach (string strUid in m_folderList[p_objFolderIds.m_strFolderID].MailList.Keys)
						{
							if (m_bStopProcess)
							{
								break;
							}
							objMailId = null;
							objMailId = MailID.GetMailIDObject(strUid);
							objMail = ProcessMAIL(p_objGetParams, objMailId);
							if (objMail !=null && eGetMail !=null)
							{
								eGetMail(objMail);
								nTotalMailCnt++;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError(CLASS_NAME, " [ProcessMail] ", ex);
			}
			finally
			{
				// When paused, Set followed by Reset briefly signals m_StopingEvent so threads
				// waiting on it can go on, then returns it to unsignalled for later waiters.
				if (m_bPauseProcess)
				{
					if (m_StopingEvent == null)
						m_StopingEvent = new System.Threading.ManualResetEvent(false);
					m_StopingEvent.Set();
					m_StopingEvent.Reset();
				}
			}
			objMail = null;
			objMailId = null;
			objFolderComple.m_objFolderID = p_objFolderIds;
			objFolderComple.m_uiFolderItemsCnt = nTotalMailCnt;
			if (m_downLoadParams.m_objScanType.Equals(ScanType.S_E_T_U_P))
			{
				if (LastErrorCode == ErrorCode_Messages.DownloadCompleted)
				{
					if (eFolderItemsCompletion !=null)
					eFolderItemsCompletion(objFolderComple);
					if (m_downLoadParams.IsDeleteTheServerMails == false)
						if (m_folderList[p_objFolderIds.m_strFolderID].MailList != null)
							m_folderList[p_objFolderIds.m_strFolderID].MailList.Clear();
					// The "COMPLETED" marker makes a later DownloadSelectedFolderMails for this
					// folder return at once with DownloadCompleted; MailList is kept when server
					// mails are being deleted.
					m_folderList[p_objFolderIds.m_strFolderID].LastDownloadedUID = "COMPLETED";
				}
			}
			else
			{
				if (LastErrorCode == ErrorCode_Messages.DownloadCompleted)
				{
					if (eFolderItemsCompletion !=null)
					eFolderItemsCompletion(objFolderComple);
				}
			}

			return nTotalMailCnt;
		}
		/// <summary>
		/// Opens a fresh TCP and TLS connection, logs in and downloads one folder through
		/// DownloadFolderMails, resuming after the folder's LastDownloadedUID when one is stored.
		/// The outcome is recorded in LastErrorCode, not in the return value: the method returns
		/// true on every path except the early stop and offline checks, and those early returns
		/// still run the finally block below.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool DownloadSelectedFolderMails(FolderID p_objFolderID, GetParams p_objGetParams)
		{
			SslStream ssl = null;
			FolderContainEntry fContEntry = null;
			string strFolderName = string.Empty;
			string strLastDownloadUID = string.Empty;
			string strMailBoxName = string.Empty;
			CloudGetParams objCloudGetParams = null;
			bool bNetowrkIssue = false;
			bool bAuthenticated = false;
			bool bHasLastUid = false;
			try
			{
				m_objLogFile.LogInformation("DownloadSelectedFolderMails ::::Error Set as : :: Other");
				// Starting from Other means processFolderItems sees DownloadCompleted only if this
				// call sets it.
				LastErrorCode = ErrorCode_Messages.Other;
                if (m_bStopProcess)
                {
                    m_objLogFile.LogInformation("DownloadSelectedFolderMails ::::Error Set as ::: ErrorCode_Messages.DownloadingStopExplicitly");
                    LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
                    return false;
                }
				if (!InternetConnectionCheck())
				{
					if (eveNetworkFailure != null)
						eveNetworkFailure("", LastErrorCode.ToString());
					m_objLogFile.LogInformation("DownloadSelectedFolderMails ::::Error Set as ::: ErrorCode_Messages.NetworkNorAvaliable");
					LastErrorCode = ErrorCode_Messages.NetworkNorAvaliable;
					bNetowrkIssue = true;
					return false;
				}
				#region settings for downloading by date
				// A null p_objGetParams passes the cast and skips the block; a GetParams of
				// another type throws InvalidCastException, which the catch logs before any
				// connection is opened.
				objCloudGetParams = (CloudGetParams)p_objGetParams;
				if (objCloudGetParams != null)
				{
					m_downLoadParams.FromFilterDate = objCloudGetParams.FromFilterDate;
					m_downLoadParams.ToFilterDate = objCloudGetParams.ToFilterDate;
					m_downLoadParams.IsUseTimeSloatThrottleList = objCloudGetParams.IsUseTimeSloatThrottleList;
					m_downLoadParams.ThrottleValueList = objCloudGetParams.ThrottleValueList;
					m_downLoadParams.DownloadOnlyHeaders = objCloudGetParams.DownloadOnlyHeaders;
					m_downLoadParams.IsDeleteTheServerMails = objCloudGetParams.IsDeleteTheServerMails;
					// The options are copied into the shared m_downLoadParams before throttling is
					// recalculated, so they remain in effect for later code that reads
					// m_downLoadParams.
					CalcualteThrottling();
				}
				#endregion
				CreateTCPForEmails(ref m_tcpClient);
				// The TcpClient waits 60000 ms when isUse_Max_Value is set, otherwise
				// RECEIVE_tIMEOUT, while the SslStream's ReadTimeout is always RECEIVE_tIMEOUT.
				if (isUse_Max_Value)
					m_tcpClient.ReceiveTimeout = 60000;
				else
					m_tcpClient.ReceiveTimeout = RECEIVE_tIMEOUT;
				ssl = new SslStream(m_tcpClient.GetStream());
               
				ssl.ReadTimeout = RECEIVE_tIMEOUT;
				if (AuthenticateAndLogin(ref ssl))
				{
					bAuthenticated = true;
					// sslGlobalStream keeps the logged-in stream available beyond this call.
					sslGlobalStream = ssl;
				}

				if (bAuthenticated)
				{
					// An unknown folder ID throws KeyNotFoundException here; it is logged and the
					// finally block still sets the error code.
					fContEntry = m_folderList[p_objFolderID.m_strFolderID];
					strFolderName = fContEntry.DownloadFolderName;
					strLastDownloadUID = fContEntry.LastDownloadedUID;
					strMailBoxName = fContEntry.foder.m_folderPath;
					if (string.IsNullOrEmpty(strLastDownloadUID))
						bHasLastUid = false;
					else
						bHasLastUid = true;
					// The marker is written by processFolderItems when a folder finishes in
					// S_E_T_U_P mode, so the folder is not downloaded again.
					if (bHasLastUid == true && strLastDownloadUID == "COMPLETED")
					{
						LastErrorCode = ErrorCode_Messages.DownloadCompleted;
						return true;
					}
                    if (m_bStopProcess)
                    {
                        m_objLogFile.LogInformation("DownloadSelectedFolderMails ::::Error Set as : :: DownloadingStopExplicitly");
                        LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
                        return false;
                    }
					DownloadFolderMails(strFolderName, ssl, p_objFolderID, bHasLastUid, strLastDownloadUID, strMailBoxName);
				}

			}
			catch (Exception ex)
			{
				m_objLogFile.LogError(CLASS_NAME, "DownloadSelectedFolderMails", ex);
			}
			finally
			{
				m_objLogFile.LogInformation("In Finally DownloadSelectedFolderMails");
				// ssl is tested only after bAuthenticated is true, when it is never null, so the
				// short-circuit order avoids a null dereference; any of the four conditions counts
				// as a network issue.
				if (m_tcpClient !=null)
					if (!m_tcpClient.Connected || bAuthenticated == false || ssl.CanRead == false || ssl.CanWrite == false)
					{
						m_objLogFile.LogInformation("tcpClient.Connected :" + m_tcpClient.Connected + " Authenticated:" + bAuthenticated + " sslstream.CanRead:" + (ssl != null && ssl.CanRead) + " sslstream.CanWrite  : " + (ssl != null && ssl.CanWrite));
						m_objLogFile.LogInformation("disconnected");
						bNetowrkIssue = true;
					}
				// A failed sign-in or a network fault keeps its error code, and so does a download
				// cut short by a lost network; only otherwise is the code set below.
				if (LastErrorCode != ErrorCode_Messages.AuthenticationFailed && LastErrorCode != ErrorCode_Messages.NetworkFaulty && m_bInternetConnection)
				{
					// A network issue hands reconnection to checkForConnection; otherwise the code
					// becomes DownloadCompleted, or DownloadingStopExplicitly after a stop
					// request.
					if (bNetowrkIssue)
						checkForConnection(ref m_tcpClient, ref ssl, false);
					else if (!m_bStopProcess)
					{
						m_objLogFile.LogInformation("DownloadSelectedFolderMails ::::Error Set as : :: DownloadCompleted");
						LastErrorCode = ErrorCode_Messages.DownloadCompleted;
					}
                    else
                    {
                        m_objLogFile.LogInformation("DownloadSelectedFolderMails ::::Error Set as : :: DownloadingStopExplicitly");
                        LastErrorCode = ErrorCode_Messages.DownloadingStopExplicitly;
                    }
				}
                    
                
				// Same brief signal of m_StopingEvent as in processFolderItems, so a paused caller
				// can go on after this folder.
				if (m_bPauseProcess)
				{
					if (m_StopingEvent == null)
						m_StopingEvent = new System.Threading.ManualResetEvent(false);
					m_StopingEvent.Set();
					m_StopingEvent.Reset();
				}
			}
			return true;
		}
        
		/// <summary>
		/// ICloudReader entry point returning one mail, built by ProcessMAIL from the given ID and
		/// parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TORTEZA.SysMessagingItems.Mail GetMail(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.MailID p_objMailId)
		{
			return ProcessMAIL(p_objGetParams, p_objMailId);
		}
	}
}

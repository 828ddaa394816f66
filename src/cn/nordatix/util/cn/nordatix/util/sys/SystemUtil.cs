/*
 * Process helpers, hardware-identifier lookups and a small HTTP client. The process helpers pick
 * processes by case-insensitive name and kill them, ignoring failures on individual processes.
 * Each hardware lookup queries one WMI class, joins one property from every instance, and returns
 * "" on any error; GetPCUniqueID takes the first non-blank of the board, CPU and disk values.
 * Every get and post overload ends in doReq, which builds an HttpWebRequest, maps known header
 * names onto its typed properties, sends a POST body as UTF-8 and wraps the reply in HttpRsp.
 * Hashtable parameters are first flattened by HttpParamUtil.makeParam.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using cn.nordatix.util.datatype;
using cn.nordatix.util.httpweb;

namespace cn.nordatix.util.cn.nordatix.util.sys
{
    public class SystemUtil
    {
        /// <summary>
        /// Both sides are upper-cased before an exact comparison, so only case is ignored.
        /// ProcessName carries no file extension, so a name passed with ".exe" matches nothing.
        /// With no match, the list comes back empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Process> getAllProcessByName(string processName)
        {
            List<Process> list = new List<Process>();
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                string str = process.ProcessName.ToUpper();
                if (str.Equals(processName.ToUpper()))
                {
                    list.Add(process);
                }
            }
            return list;
        }

        /// <summary>
        /// Each Kill has its own try, so a process that has already exited or cannot be killed is
        /// skipped silently and the rest are still killed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void killAllProcessByName(string processName)
        {
            List<Process> list = getAllProcessByName(processName);
            foreach (Process process in list)
            {
                try
                {
                    process.Kill();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// GetProcessById throws when no process has that id, and neither that nor a failing Kill
        /// is caught here, unlike the name-based helpers, so the caller receives the exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void killAllProcessByPid(int pid)
        {
            Process processById = Process.GetProcessById(pid);
            if (processById != null)
            {
                processById.Kill();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void killAllNoRespondingProcessByName(string processName)
        {
            List<Process> list = getAllProcessByName(processName);
            foreach (Process process in list)
            {
                try
                {
                    // Responding reflects whether the process's user interface answers the system;
                    // a process with no main window reports true, so only hung windowed processes
                    // are killed.
                    bool responding = process.Responding;
                    if (!responding)
                    {
                        process.Kill();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 获取本机主板序列号
        /// </summary>
        /// <returns>主板序列号，如果读取错误，则返回空</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMotherBoardID()
        {
            // The class and property names are passed straight to WMI. Every instance's property
            // value is appended behind a fixed separator, and the joined text minus its first
            // character is returned. Any failure, such as a missing class, denied access or a null
            // property value, lands in the catch and gives "".
            try
            {
                string str;
                ManagementClass managementClass = new ManagementClass("k2IR-6\x007fjL=nKjks*kLf+}~ '}*+");
                ManagementObjectCollection instances = managementClass.GetInstances();
                string items = "";
                foreach (ManagementObject managementObject in instances)
                {
                    string properties = managementObject.Properties["~y'1Z=Z+^Ix+F5@[~#+Y"].Value.ToString();
                    items = items + "8F<2\x007f)" + properties;
                }
                // No instances means nothing was appended, so "" is returned instead of calling
                // Substring on an empty string.
                if (items.Length <= 0)
                {
                    str = "";
                }
                else
                {
                    str = items.ToString().Substring(1);
                }
                return str;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        /// <returns>硬盘ID，如果读取错误，则返回空</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDiskID()
        {
            // Same query-and-join pattern as GetMotherBoardID, applied to a different WMI class
            // and property.
            try
            {
                string str;
                ManagementClass managementClass = new ManagementClass("&x9\x007f '?{T\"gT}~&#");
                ManagementObjectCollection instances = managementClass.GetInstances();
                string items = "";
                foreach (ManagementObject managementObject in instances)
                {
                    string properties = managementObject.Properties["\x00e41k\x00e87_k[(D3b\x007f0"].Value.ToString();
                    items = items + "8F<2\x007f)" + properties;
                }
                if (items.Length <= 0)
                {
                    str = "";
                }
                else
                {
                    str = items.ToString().Substring(1);
                }
                return str;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取cup序列号
        /// </summary>
        /// <returns>cup序列号，如果读取错误，则返回空</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCpuID()
        {
            // Same query-and-join pattern again; on a machine with several processors every
            // instance contributes a segment.
            try
            {
                string str;
                ManagementClass managementClass = new ManagementClass("j>)^*( 8(<*6 3)");
                ManagementObjectCollection instances = managementClass.GetInstances();
                string items = "";
                foreach (ManagementObject managementObject in instances)
                {
                    string properties = managementObject.Properties["Q(U* Z6Z5"].Value.ToString();
                    items = items + "8F<2\x007f)" + properties;
                }
                if (items.Length <= 0)
                {
                    str = "";
                }
                else
                {
                    str = items.ToString().Substring(1);
                }
                return str;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取本机唯一id，按主板，cpu，硬盘优先顺序获取，若有取到则返回，否则返回空串
        /// </summary>
        /// <returns>获取本机唯一id</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPCUniqueID()
        {
            // The lookups are tried in the order board, CPU, disk, and a later one runs only when
            // the earlier result is blank after trimming. The getters return "" on failure, so
            // blank text is what moves the search on. If all three are blank, "" is returned.
            string motherBoardID = GetMotherBoardID();
            if (motherBoardID != null)
            {
                if (motherBoardID.Trim().Length > 0)
                {
                    return motherBoardID.Trim();
                }
            }
            motherBoardID = GetCpuID();
            if (motherBoardID != null)
            {
                if (motherBoardID.Trim().Length > 0)
                {
                    return motherBoardID.Trim();
                }
            }
            motherBoardID = GetDiskID();
            if (motherBoardID != null)
            {
                if (motherBoardID.Trim().Length > 0)
                {
                    return motherBoardID.Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// 获取主板、cpu号的拼接串
        /// </summary>
        /// <returns>主板、cpu号的拼接串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPCUniqueID_All()
        {
            // Board and CPU values are joined around a fixed separator without trimming. If both
            // lookups fail, the result is just the separator, not "".
            string motherBoardID = GetMotherBoardID();
            string cpuID = GetCpuID();
            return string.Concat(motherBoardID == null ? "" : motherBoardID, "6X", cpuID == null ? "" : cpuID);
        }
    }
}

namespace cn.nordatix.util.http
{
    /// <summary>
    /// Holds one HTTP result. The constructor starts with StatusCode 0, empty strings and an empty
    /// header collection, so no field is null before a request fills it. After a WebException,
    /// Headers keeps that empty collection.
    /// </summary>
    public class HttpRsp
    {
        private int _statusCode;

        private string _statusDesc;

        private string _content;

        public WebHeaderCollection Headers;

        public int StatusCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._statusCode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._statusCode = value;
            }
        }

        public string StatusDesc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._statusDesc;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._statusDesc = value;
            }
        }

        public string Content
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._content;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._content = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpRsp()
        {
            this.Headers = new WebHeaderCollection();
            this.StatusCode = 0;
            this.StatusDesc = "";
            this.Content = "";
        }

        /// <summary>
        /// Puts the status code, the description and the whole body between fixed labels, so a
        /// large body makes a large string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string toString()
        {
            return string.Concat(new object[] { "Rz!!;-", this.StatusCode, "S-4 '- '77,9\x007f6#", this.StatusDesc, "g&S-+ .", this.Content });
        }
    }

    public class HttpUtil
    {
        /// <summary>
        /// The post overloads pass param as the request body, flattening a Hashtable through
        /// makeParam first; headMap is null when not given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp post(string url) {
            return doPost(url, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp post(string url, string param)
        {
            return doPost(url, param, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp post(string url, Hashtable param)
        {
            return doPost(url, makeParam(param), null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp post(string url, string param, Hashtable headMap)
        {
            return doPost(url, param, headMap);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp post(string url, Hashtable param, Hashtable headMap)
        {
            return doPost(url, makeParam(param), headMap);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp doPost(string url, string param, Hashtable headMap)
        {
            return doReq("POST", url, param, headMap);
        }

        /// <summary>
        /// The get overloads mirror post, but doReq appends param to the URL as a query string
        /// instead of sending a body.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp get(string url) {
            return doGet(url, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp get(string url, string param)
        {
            return doGet(url, param, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp get(string url, Hashtable param)
        {
            return doGet(url, makeParam(param), null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp get(string url, Hashtable param, Hashtable headMap)
        {
            return doGet(url, makeParam(param), headMap);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp get(string url, string param, Hashtable headMap)
        {
            return doGet(url, param, headMap);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp doGet(string url, string param, Hashtable headMap)
        {
            return doReq("GET", url, param, headMap);
        }

        /// <summary>
        /// This is the shared GET/POST path. It never returns null, because failures come back as
        /// an HttpRsp whose StatusCode is 400. url and method must be non-null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpRsp doReq(string method, string url, string param, Hashtable headMap)
        {
            // Only WebException is caught. A malformed URL, a Connection value other than true or
            // false, or a null header value throws out of this method.
            HttpRsp httpRsp = new HttpRsp();
            try
            {
                // Only the exact string "GET" gets param moved into the URL; the POST check below
                // upper-cases the method first.
                if (method.Equals("GET"))
                {
                    if (param != null)
                    {
                        if (param.Length != 0)
                        {
                            if (url.EndsWith("u-") || url.EndsWith("?"))
                            {
                                url = url + param;
                            }
                            else
                            {
                                if (url.Contains("?"))
                                {
                                    url = url + "u-" + param;
                                }
                                else
                                {
                                    url = url + "?" + param;
                                }
                            }
                        }
                    }
                }
                HttpWebRequest httpWebRequest = (WebRequest.Create(url) as HttpWebRequest);
                httpWebRequest.Method = method;
                httpWebRequest.Headers = new WebHeaderCollection();
                if (headMap != null)
                {
                    if (headMap.Count != 0)
                    {
                        foreach (DictionaryEntry dictionaryEntry in headMap)
                        {
                            // Keys are trimmed but values are not, and names are compared
                            // case-sensitively. Accept, Connection, Content-Type, User-Agent, Host
                            // and Referer are restricted on HttpWebRequest and must be set through
                            // its properties, because Headers.Add rejects them.
                            string name = dictionaryEntry.Key.ToString().Trim();
                            string value = dictionaryEntry.Value.ToString();
                            if (name.Equals("Accept"))
                            {
                                httpWebRequest.Accept = value;
                            }
                            else
                            {
                                if (name.Equals("Connection"))
                                {
                                    // bool.Parse accepts only "true" or "false", ignoring case. A
                                    // value such as "keep-alive" throws a FormatException that is
                                    // not caught.
                                    httpWebRequest.KeepAlive = bool.Parse(value.ToLower());
                                }
                                else
                                {
                                    // Content-Length is skipped because it is computed from the
                                    // body below; Date is skipped further down; every other name
                                    // goes into Headers.
                                    if (!name.Equals("Content-Length"))
                                    {
                                        if (name.Equals("Content-Type"))
                                        {
                                            httpWebRequest.ContentType = value;
                                        }
                                        else
                                        {
                                            if (name.Equals("User-Agent"))
                                            {
                                                httpWebRequest.UserAgent = value;
                                            }
                                            else
                                            {
                                                if (name.Equals("Host"))
                                                {
                                                    httpWebRequest.Host = value;
                                                }
                                                else
                                                {
                                                    if (name.Equals("Referer"))
                                                    {
                                                        httpWebRequest.Referer = value;
                                                    }
                                                    else
                                                    {
                                                        if (!name.Equals("Date"))
                                                        {
                                                            httpWebRequest.Headers.Add(name, value);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // ContentLength has to be set before GetRequestStream opens the body. A POST with
                // a null param sends no body, and no Content-Type is set unless headMap supplies
                // one.
                if (method.ToUpper().Equals("POST") && param != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(param);
                    httpWebRequest.ContentLength = bytes.Length;
                    using (Stream requestStream = httpWebRequest.GetRequestStream())
                    {
                        requestStream.Write(bytes, 0, bytes.Length);
                    }
                }
                // GetResponse throws WebException for error statuses such as 404 or 500, so only
                // successful replies reach these lines; those errors end up in the catch.
                HttpWebResponse response = (httpWebRequest.GetResponse() as HttpWebResponse);
                httpRsp.StatusCode = (int)response.StatusCode;
                httpRsp.StatusDesc = response.StatusDescription;
                using (Stream responseStream = response.GetResponseStream())
                {
                    // The body is always decoded as UTF-8, whatever charset the response declares.
                    httpRsp.Content = (new StreamReader(responseStream, Encoding.UTF8)).ReadToEnd();
                }
                httpRsp.Headers = response.Headers;
            }
            catch (WebException webException)
            {
                // Network failures, timeouts and HTTP error statuses all become 400 with the
                // exception message and an empty body, so a caller cannot tell them apart by
                // StatusCode.
                httpRsp.StatusCode = 400;
                httpRsp.StatusDesc = webException.Message;
                httpRsp.Content = "";
            }
            return httpRsp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<NameValuePaire> parseCookie(string cookieStr)
        {
            List<NameValuePaire> nameValuePaires = new List<NameValuePaire>();
            // The split pattern is a regular expression. Each piece is cut at its first "=":
            // "a=1=2" gives name "a" and value "1=2". A piece without "=" gives an empty name and
            // value and is still added. Nothing is trimmed.
            string[] strArrays = cookieStr.split("];");
            for (int i = 0; i < strArrays.Length; i++)
            {
                NameValuePaire nameValuePaire = new NameValuePaire()
                {
                    Name = DataUtil.getLeftStringByTag(strArrays[i], "="),
                    Value = DataUtil.getRightStringByTag(strArrays[i], "=")
                };
                nameValuePaires.Add(nameValuePaire);
            }
            return nameValuePaires;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string makeParam(Hashtable map)
        {
            return HttpParamUtil.makeParam(map);
        }

        /// <summary>
        /// A name and value pair filled by parseCookie; both stay null until set.
        /// </summary>
        public class NameValuePaire
        {
            private string _name;

            private string _value;

            public string Name
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this._name;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    this._name = value;
                }
            }

            public string Value
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this._value;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    this._value = value;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public NameValuePaire()
            {
            }
        }
    }
}

namespace cn.nordatix.util.httpweb
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Text;
    
    public class HttpParamUtil
    {
        /// <summary>
        /// Joins key=value pairs, putting a fixed separator before each pair except the first.
        /// Example: one entry a to 1 gives "a=1", and an empty map gives "". Hashtable order is
        /// unspecified, so pair order can vary between runs. Keys and values are not URL-encoded. A
        /// null map or entry value throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string makeParam(Hashtable map)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int count = 0;
            foreach (DictionaryEntry dictionaryEntry in map)
            {
                string key = dictionaryEntry.Key.ToString();
                string value = dictionaryEntry.Value.ToString();
                if (count != 0)
                {
                    stringBuilder.Append("u-" + key + "=" + value);
                }
                else
                {
                    stringBuilder.Append(key + "=" + value);
                }
                count++;
            }
            return stringBuilder.ToString();
        }
    }
}

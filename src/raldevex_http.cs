/*
 * Sends HTTP GET and multipart POST requests to a portal whose base address comes from
 * raldevex_settings, and packs each outcome into a Hashtable with an int under "http_code" and the
 * UTF-8 body under "http_response". Each request method first checks
 * App.connectivity_is_connected. It returns null when offline or when the URL is missing, and an
 * empty table when the request fails without any HTTP response. Error statuses still fill both
 * keys, because the WebException's response is read the same way as a success. The nonce helpers
 * retry HttpGet or HttpGetTimeoutAsync, and the endpoint wrappers pair a fixed URL and timeout
 * with headers from raldevex_auth before calling HttpPostMultipartTimeoutAsync.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace CaltaVan
{
     /// <summary>
     /// All members are static, so the shared state is limited to the computed endpoint addresses
     /// and the retry count read at type initialisation.
     /// </summary>
     public class raldevex_http
     {
        #region atributes

        // Server end-point  
        public static string URL_SSOLogin
        {
            // This is the only endpoint address made public, and it is recomputed from
            // raldevex_settings.portal_url on every read.
            get
            {
                return url_server_ssologin;
            }
        }

        /// <summary>
        /// Each endpoint is an expression-bodied property, so it is rebuilt from portal_url on
        /// every access and picks up a changed portal address at once. The path is appended with no
        /// separator, so portal_url must end with a slash for these addresses to form correctly.
        /// </summary>
        private static string url_server_nonce => raldevex_settings.portal_url + "api/nonce/nonce.php";
        private static string url_server_login => raldevex_settings.portal_url + "api/mobile/mobile_login2.php";
        private static string url_server_AToken => raldevex_settings.portal_url + "api/mobile/mobile_AToken2.php";
        private static string url_server_stats_goals => raldevex_settings.portal_url + "api/mobile/mobile_stats_goals2.php";
        private static string url_server_upload_goal => raldevex_settings.portal_url + "api/mobile/mobile_upload_goal2.php";
        private static string url_server_ssologin => raldevex_settings.portal_url + "Login/mobileapp_ssologin.php";
        #endregion

        #region HttpGet

        #region - sync
        /// <summary>
        /// Read once when the class is first initialised, so a later change to
        /// raldevex_settings.HTTPGET_RETRY_COUNT does not change how often the nonce helpers retry.
        /// </summary>
        private static int SERVER_NONCE_RETRY_COUNT = raldevex_settings.HTTPGET_RETRY_COUNT;

        /// <summary>
        /// Blocking GET that returns null when offline or when url is null or empty. Otherwise it
        /// returns a table that is empty when no HTTP answer came back, or holds the status and
        /// body. It sets no timeout of its own, so the HttpWebRequest default applies.
        /// </summary>
        public static Hashtable HttpGet(string url, NameValueCollection headers)
        {
             // skip any attempt if there's no internet connectivity
            if (!App.connectivity_is_connected)
            {
                 return null; 
            }

            if (url == null || url.Length <= 0)
            {
                return null; 
            }
             
            // preparation   
            Hashtable result_hashtable = new Hashtable();
            string http_response_str = null;    

            //request  
            try
            {
                // WebRequest.Create returns an HttpWebRequest only for http and https addresses.
                // Any other scheme makes this cast throw, and the general catch then returns an
                // empty table.
                var request = (HttpWebRequest)WebRequest.Create(url); 
                 if (headers != null && headers.Count > 0)
                {
                    foreach (string key in headers.Keys)
                    {   
                        // Referer is a restricted header that Headers.Add rejects with an
                        // exception, so it goes through its property instead. Any other restricted
                        // name in headers would throw here and end in the general catch with an
                        // empty table.
                        if (key == "Referer")
                        {
                            request.Referer = headers[key];
                        }
                        else
                        {
                             request.Headers.Add(key, headers[key]);
                        }  
                    }
                }
  
                // GetResponse throws a WebException for error statuses such as 404 or 500, so this
                // block only handles successful responses. Error bodies are read in the
                // WebException catch below.
                using (WebResponse response = request.GetResponse())
                {
                    // The status is stored boxed as an int, for example 200, so callers must unbox
                    // it with an (int) cast.
                    int http_code = (int)((HttpWebResponse)response).StatusCode;
                    result_hashtable.Add("http_code", http_code);

                     using (Stream stream = response.GetResponseStream())
                    {
                        // The body is decoded as UTF-8 whatever charset the response declares.
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                             http_response_str = reader.ReadToEnd();
                             result_hashtable.Add("http_response", http_response_str); 
                        }
                    }
                }
 
                return result_hashtable;
            }   
             catch (WebException ex)
            {
                // A null Response means no HTTP answer arrived, as with a failed name lookup or a
                // refused connection. The table is returned empty, so callers can tell this case
                // apart from offline, which returns null.
                if (ex.Response == null)
                {
                    return result_hashtable;
                }

                 // The error response is read and disposed here. Its status, for example 401, and
                 // its body go under the same keys as a success, so callers must check http_code
                 // rather than expect an exception.
                 using (WebResponse response = ex.Response)
                {
                    int http_code = (int)((HttpWebResponse)response).StatusCode;
                    result_hashtable.Add("http_code", http_code);

                     using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                             http_response_str = reader.ReadToEnd();
                             result_hashtable.Add("http_response", http_response_str); 
                        }
                    }
                }

                return result_hashtable;
            }
            catch (Exception ex)
            {
                 // Any other failure returns what was stored so far. That is usually nothing, but
                 // it can be http_code alone if reading the body failed after the status was
                 // added, which leaves http_response missing.
                 return result_hashtable;
            }  
        } // HttpGet 
        #endregion  

        #region - async
        /// <summary>
        /// Runs on a thread-pool thread once the registered wait either signals or times out. Only
        /// the timeout case aborts the request, which makes the pending EndGetResponse throw a
        /// WebException with no Response.
        /// </summary>
        private static void HttpTimeoutCallback(object state, bool timedOut)
        {
            if (timedOut)
            {
                var request = state as WebRequest;
                if (state != null)
                {
                    request.Abort();
                }
            }
        }
 
        /// <summary>
        /// Async GET limited to raldevex_settings.HTTPGET_TIMEOUT_MILLISECONDS. It returns the same
        /// null, empty or filled table as HttpGet.
        /// </summary>
        public static async System.Threading.Tasks.Task<Hashtable> HttpGetTimeoutAsync(string url, NameValueCollection headers)
        {
            if (!App.connectivity_is_connected)
            {
                return null;
            } 
             if (url == null || url.Length <= 0)
            {
                return null;
            } 
 
            // Captured by the continuation lambda below, so entries added inside it are visible in
            // the object this method returns.
            Hashtable response_result = new Hashtable();
            string http_response_str = null;
 
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                if (headers != null && headers.Count > 0)
                {
                    foreach (string key in headers.Keys)
                    {  
                        if (key == "Referer")
                        {
                            request.Referer = headers[key];
                        }
                        else
                        {
                            request.Headers.Add(key, headers[key]);
                        } 
                    }
                }
 
                // FromAsync wraps the Begin/End pair in a task and starts the request. Any
                // exception from EndGetResponse, including one for an HTTP error status, faults
                // the task.
                Task<WebResponse> asyncTask = Task.Factory.FromAsync<WebResponse>(request.BeginGetResponse, request.EndGetResponse, null);
                // A Task's wait handle signals when the task completes. The final true makes the
                // wait fire only once: on completion it calls HttpTimeoutCallback with timedOut
                // false, which does nothing, and after the timeout it aborts the request.
                ThreadPool.RegisterWaitForSingleObject(((IAsyncResult)asyncTask).AsyncWaitHandle, HttpTimeoutCallback, request, raldevex_settings.HTTPGET_TIMEOUT_MILLISECONDS, true);

                // An error status makes EndGetResponse throw a WebException that carries the
                // response: awaiting the task hands it to the catch below, which reads its code and
                // body and disposes it. A timeout's abort has no response and leaves the table empty.
                await asyncTask;

                // This runs only when the task did not fault, so task.Result is a response.
                await asyncTask.ContinueWith(task =>
                {
                    // task.Result does not block here, because the earlier await has already
                    // waited for the task to complete.
                    using (WebResponse response = task.Result)
                    {
                        int http_code = (int)((HttpWebResponse)response).StatusCode;
                        response_result.Add("http_code", http_code);
                        using (Stream stream = response.GetResponseStream())
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            http_response_str = reader.ReadToEnd();
                            response_result.Add("http_response", http_response_str);
                        }
                    }

                    return response_result;

                }, System.Threading.Tasks.TaskContinuationOptions.NotOnFaulted);

                // A faulted task never gets here: the await above sent its fault to the catches.
                await asyncTask.ContinueWith(task =>
                {
                    var ex = task.Exception.InnerException;

                    return response_result;

                }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);


                return response_result;
            }
            catch (WebException ex)
            {
                // Null after HttpTimeoutCallback aborted the request, or when the connection
                // failed before any HTTP answer arrived.
                if (ex.Response == null)
                {
                    return response_result;
                }

                // An error status such as 401 arrives here with its response. Reading it keeps the
                // code and body available to callers in the usual keys.
                using (WebResponse response = ex.Response)
                {
                    int http_code = (int)((HttpWebResponse)response).StatusCode;
                    response_result.Add("http_code", http_code);

                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            http_response_str = reader.ReadToEnd();
                            response_result.Add("http_response", http_response_str);
                        }
                    }
                }

                return response_result;
            }
            catch (Exception ex)
            {
                // Also covers the invalid cast from a non-HTTP address and a rejected header,
                // returning the table as filled so far.
                return response_result;
            }
        } // HttpGetTimeoutAsync

        #endregion  - async

        #endregion HttpGet

        #region Http_Nonce
        /// <summary>
        /// Fetches a server nonce synchronously, trying up to SERVER_NONCE_RETRY_COUNT times. A
        /// count of zero or less skips the loop and returns null. With a count of 3, attempts run
        /// with retry_count at 3, 2 and 1 and stop at the first 200 with a non-empty body.
        /// </summary>
        public static string httpGet_serverNonce()
        {
            // skip any attempt if there's no internet connectivity
            if (!App.connectivity_is_connected)
            {
                return null;
            }

            for (int retry_count = SERVER_NONCE_RETRY_COUNT; retry_count > 0; retry_count--)
            {
                // The headers are rebuilt on every attempt, so each retry carries fresh values
                // from raldevex_auth.
                NameValueCollection request_headers = raldevex_auth.get_customHeader();
                Hashtable nonce_result = HttpGet(url_server_nonce, request_headers);

                // A null table, for example when connectivity dropped between attempts, or an
                // empty one with no HTTP answer, moves straight on to the next attempt with no
                // delay.
                if (nonce_result == null || nonce_result.Count <= 0)
                {
                    continue;
                }

                // A count above zero means http_code was stored first, so this unboxing has a
                // value. http_response may still be missing, and the cast then yields null.
                int code = (int)nonce_result["http_code"];
                string nonce = (string)nonce_result["http_response"];

                // A non-200 status such as 403, or an empty body, counts as a failed attempt. The
                // code is discarded, so after the last attempt the caller only receives null.
                if (code == 200 && nonce != null && nonce.Length > 0)
                {
                    return nonce;
                }
            } // for (x) 
            return null;
        } // httpGet_serverNonce
        #endregion

        #region Http_Nonce_Async
        /// <summary>
        /// Async form of httpGet_serverNonce with the same retry rules. Each attempt is bounded by
        /// the timeout in HttpGetTimeoutAsync, so the worst case is roughly the retry count times
        /// that timeout.
        /// </summary>
        public static async System.Threading.Tasks.Task<string> httpGet_serverNonceAsync()
        {
            // skip any attempt if there's no internet connectivity
            if (!App.connectivity_is_connected)
            {
                return null;
            }
 
            for (int retry_count = SERVER_NONCE_RETRY_COUNT; retry_count > 0; retry_count--)
            { 
                Hashtable result_hashtable;

                NameValueCollection request_headers = raldevex_auth.get_customHeader();

                // ConfigureAwait(false) lets the loop resume on a thread-pool thread instead of
                // the caller's context, so the retries do not need that context to be free.
                result_hashtable = await HttpGetTimeoutAsync(url_server_nonce, request_headers).ConfigureAwait(false); 
                
                if (result_hashtable != null && result_hashtable.Count > 0)
                {
                    int code = (int)result_hashtable["http_code"];
                    string nonce = (string)result_hashtable["http_response"];

                    if (code == 200 && nonce != null && nonce.Length > 0)
                    {
                        return nonce;
                    }
                }
            } // for (x) 
            return null;
        } // httpGet_serverNonceAsync
        #endregion async


        #region HttpPostMultipart

        #region - sync
        /// <summary>
        /// Builds and sends a multipart/form-data POST synchronously. It returns null when offline,
        /// when url is empty, or when parameters is null or empty, so an empty form is never sent.
        /// </summary>
        public static Hashtable HttpPostMultipart(string url, NameValueCollection headers, Dictionary<string, object> parameters)
        {
            // skip any attempt if there's no internet connectivity
            if (!App.connectivity_is_connected)
            {
                return null;
            }   

            if (url == null || url.Length <= 0)
            {
                return null;
            }
             if (parameters == null || parameters.Count <= 0)
            { 
                return null;
            } 
 
            // preparation
            Hashtable result_hashtable = new Hashtable();
            string http_response_str = null;   

            // <http-boundary> string to separate the chunks appended   
            var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
              
            // b.\r\n--<http-boundary>\r\n<raw-data starts here>
            // + (n) form-data key pairs  
            // (last).\r\n--<http-boundary>--\r\n 
            byte[] boundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
             
            // Request
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                if (headers != null && headers.Count > 0)
                {
                    foreach (string key in headers.Keys)
                    {  
                        if (key == "Referer")
                        {
                            request.Referer = headers[key];
                        }
                        else
                        {
                            request.Headers.Add(key, headers[key]);
                        }  
                    }
                }

                // The header must carry the same boundary as the delimiters in the body, or the
                // server cannot split the parts.
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Method = "POST"; 
                request.KeepAlive = true;

                if (parameters != null && parameters.Count > 0)
                {
                    // The whole body is written and its stream closed before GetResponse is
                    // called, because the response can only be requested after the request body is
                    // complete.
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        foreach (var pair in parameters)
                        {
                            requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                            // Any value of type FormFile is sent as a file part, and every other
                            // value is written as text.
                            if (pair.Value is FormFile) 
                            {
                                var file = pair.Value as FormFile;
                                // Every file part uses the field name file[] whatever its
                                // dictionary key, so the key only names text parts. The file name
                                // and content type come from the FormFile as given.
                                var tmpString = "Content-Disposition: form-data; name=\"file[]\"; filename=\""
                                    + file.Name
                                    + "\"\r\nContent-Type: "
                                    + file.ContentType
                                    + "\r\n\r\n";

                                var stringData = Encoding.UTF8.GetBytes(tmpString);
                                requestStream.Write(stringData, 0, stringData.Length);

                                // Copies in 32768-byte chunks, so a large file is streamed rather
                                // than loaded into memory whole.
                                var buffer = new byte[32768];
                                int bytesRead;

                                // When a FormFile has both a Stream and a FilePath, the Stream
                                // wins and the path is ignored.
                                if (file.Stream == null)
                                {
                                    // Upload the file from the path located on the disk
                                    using (var fileStream = File.OpenRead(file.FilePath))
                                    {
                                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                                        {
                                            requestStream.Write(buffer, 0, bytesRead);
                                        }
                                        fileStream.Close();
                                    }
                                }
                                else
                                {
                                    // The caller's stream is read from its current position to its
                                    // end and is neither rewound nor disposed here. Its owner must
                                    // reset it before any reuse and must close it.
                                    while ((bytesRead = file.Stream.Read(buffer, 0, buffer.Length)) != 0)
                                    {
                                        requestStream.Write(buffer, 0, bytesRead);
                                    }
                                }
                            }
                            else
                            {
                                // String concatenation converts the value with ToString, and a
                                // null value becomes an empty field. The result is sent UTF-8
                                // encoded.
                                var tmpString = "Content-Disposition: form-data; name=\"" + pair.Key + "\"\r\n\r\n" + pair.Value;
                                var stringData = Encoding.UTF8.GetBytes(tmpString);
                                requestStream.Write(stringData, 0, stringData.Length);
                            }   
                        } // loop through each key-value in formdata
 
                        // The closing delimiter adds two dashes after the boundary to mark the
                        // last part. Without it the body would end unterminated.
                        var trailer = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                        requestStream.Write(trailer, 0, trailer.Length); 
                        requestStream.Close();
                    }
                }

                // Requested only after the body stream is closed. Error statuses throw and are
                // read in the WebException catch.
                using (WebResponse response = request.GetResponse())
                {
                    int http_code = (int)((HttpWebResponse)response).StatusCode;
                    result_hashtable.Add("http_code", http_code);
 
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            http_response_str = reader.ReadToEnd();
                            result_hashtable.Add("http_response", http_response_str); 
                        }
                    } // using stream = response output stream
                } // using response
 
                return result_hashtable;
            }   
            catch (WebException ex)
            {
                // No HTTP answer, as with a refused connection, leaves the table empty.
                if (ex.Response == null)
                {
                    return result_hashtable;
                }

                 using (WebResponse response = ex.Response)
                {
                    int http_code = (int)((HttpWebResponse)response).StatusCode;
                    result_hashtable.Add("http_code", http_code);
 
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                             http_response_str = reader.ReadToEnd();
                             result_hashtable.Add("http_response", http_response_str); 
                        }
                    } // using stream = response output stream
                } // using response
 
                return result_hashtable;
            }
            catch (Exception ex)
            {
                 // Also reached when File.OpenRead fails for a FormFile's FilePath. That happens
                 // while the body is written, before any response, so the table stays empty.
                 return result_hashtable;
            }  
        } // HttpPostMultipart 

        #endregion - sync

        #region - async
        /// <summary>
        /// Async multipart POST. A timeout_millisec of zero or less falls back to
        /// raldevex_settings.HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS. The body is written before
        /// the timeout is registered, so the limit covers only the wait for the response, not the
        /// upload.
        /// </summary>
        public static async System.Threading.Tasks.Task<Hashtable> HttpPostMultipartTimeoutAsync(string url, NameValueCollection headers, Dictionary<string, object> parameters, int timeout_millisec)
        {
            // skip any attempt if there's no internet connectivity
            if (!App.connectivity_is_connected)
            {
                return null;
            }

            if (url == null || url.Length <= 0)
            {
                return null;
            }
            if (parameters == null || parameters.Count <= 0)
            {
                return null;
            }
            if (timeout_millisec <= 0)
            {
                timeout_millisec = raldevex_settings.HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS;
            }

            // preparation
            Hashtable response_result = new Hashtable();
            string response_str = null;

            // <http-boundary> string to separate the chunks appended   
            var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");

            // b.\r\n--<http-boundary>\r\n<raw-data starts here>
            // + (n) form-data key pairs  
            // (last).\r\n--<http-boundary>--\r\n 
            byte[] boundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            // Request
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                if (headers != null && headers.Count > 0)
                {
                    foreach (string key in headers.Keys)
                    {
                        if (key == "Referer")
                        {
                            request.Referer = headers[key];
                        }
                        else
                        {
                            request.Headers.Add(key, headers[key]);
                        }
                    }
                }

                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Method = "POST";
                request.KeepAlive = true;


                if (parameters != null && parameters.Count > 0)
                {
                    // GetRequestStream is the synchronous call even inside this async method, so
                    // opening the connection can block the calling thread. Only the writes and
                    // reads below are awaited.
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        foreach (var pair in parameters)
                        {
                            // Each write is awaited before the next starts, so delimiters, headers
                            // and data are never interleaved.
                            await requestStream.WriteAsync(boundaryBytes, 0, boundaryBytes.Length);

                            if (pair.Value is FormFile)
                            {
                                var file = pair.Value as FormFile;
                                var tmpString = "Content-Disposition: form-data; name=\"file[]\"; filename=\""
                                    + file.Name
                                    + "\"\r\nContent-Type: "
                                    + file.ContentType
                                    + "\r\n\r\n";

                                var stringData = Encoding.UTF8.GetBytes(tmpString);
                                await requestStream.WriteAsync(stringData, 0, stringData.Length);

                                var buffer = new byte[32768];
                                int bytesRead;

                                if (file.Stream == null)
                                {
                                    // Upload the file from the path located on the disk
                                    using (var fileStream = File.OpenRead(file.FilePath))
                                    {
                                        while ((bytesRead = await fileStream.ReadAsync(buffer, 0, buffer.Length)) != 0)
                                        {
                                            await requestStream.WriteAsync(buffer, 0, bytesRead);
                                        }
                                        fileStream.Close();
                                    }
                                }
                                else
                                {
                                    while ((bytesRead = await file.Stream.ReadAsync(buffer, 0, buffer.Length)) != 0)
                                    {
                                        await requestStream.WriteAsync(buffer, 0, bytesRead);
                                    }
                                }
                            }
                            else
                            {
                                var tmpString = "Content-Disposition: form-data; name=\"" + pair.Key + "\"\r\n\r\n" + pair.Value;
                                var stringData = Encoding.UTF8.GetBytes(tmpString);
                                await requestStream.WriteAsync(stringData, 0, stringData.Length);
                            }
                        } // loop through each key-value in formdata
 
                        var trailer = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                        await requestStream.WriteAsync(trailer, 0, trailer.Length);
                        requestStream.Close();
                    }
                }


                Task<WebResponse> asyncTask = Task.Factory.FromAsync<WebResponse>(request.BeginGetResponse, request.EndGetResponse, null);
                // If the wait handle stays unsignalled past timeout_millisec, the callback aborts
                // the request, and the fault, with no response, leaves an empty table.
                ThreadPool.RegisterWaitForSingleObject(((IAsyncResult)asyncTask).AsyncWaitHandle, HttpTimeoutCallback, request, timeout_millisec, true);

                // As in HttpGetTimeoutAsync, an error status goes with its response to the
                // WebException catch below, which reads its code and body and disposes it.
                await asyncTask;

                // Reached only when the response arrived in time and with a success status, so
                // task.Result returns at once without blocking.
                await asyncTask.ContinueWith(task => 
                {
                    using (WebResponse response = task.Result)
                    {
                        int http_code = (int)((HttpWebResponse)response).StatusCode;
                        response_result.Add("http_code", http_code);
                        using (Stream stream = response.GetResponseStream())
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            response_str = reader.ReadToEnd();
                            response_result.Add("http_response", response_str);
                        }
                    }

                    return response_result;

                }, System.Threading.Tasks.TaskContinuationOptions.NotOnFaulted);

                // A faulted task never gets here: the await above sent its fault to the catches.
                await asyncTask.ContinueWith(task =>
                {
                    var ex = task.Exception.InnerException;

                    return response_result;

                }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);


                return response_result;
              }  
            catch (WebException ex)
            {
                // Null after a timeout abort or a connection failure. The table stays empty, and
                // the httpPost wrappers turn that into null.
                if (ex.Response == null)
                {
                    return response_result;
                }

                using (WebResponse response = ex.Response)
                {
                    int http_code = (int)((HttpWebResponse)response).StatusCode;
                    response_result.Add("http_code", http_code);

                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            response_str = reader.ReadToEnd();
                            response_result.Add("http_response", response_str);
                        }
                    } // using stream = response output stream
                } // using response

                return response_result;
            }
            catch (Exception ex)
            {
                    // Also reached when a FormFile path cannot be opened, before any response is
                    // requested.
                    return response_result;
            }
        } // HttpPostMultipartTimeoutAsync 
         #endregion - async

        #endregion HttpPostMultipart



        #region HttpPost webservice calls
        /// <summary>
        /// Posts login parameters to the login endpoint with its own timeout setting. Offline and
        /// an empty table both come back as null, so the caller cannot tell a lost connection from
        /// a timeout. Error statuses still return a filled table.
        /// </summary>
        public static async System.Threading.Tasks.Task<Hashtable> httpPost_loginAsync(Dictionary<string, object> parameters)
        {
             // skip any attempt if there's no internet connectivity
            if (!App.connectivity_is_connected)
            {
                return null;
            } 
  
            Hashtable result_hashtable;
            // Headers are fetched on each call, so every request carries whatever raldevex_auth
            // returns at that moment.
            NameValueCollection headers = raldevex_auth.get_customHeader();

            result_hashtable = await HttpPostMultipartTimeoutAsync(url_server_login, headers, parameters, raldevex_settings.HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_LOGIN).ConfigureAwait(false); 
            
            // A table holding at least http_code is returned as is, even for a 4xx or 5xx code, so
            // callers must check the code themselves.
            if (result_hashtable != null && result_hashtable.Count > 0)
            {
                return result_hashtable;
            }
             
            return null;
        } // httpPost_loginAsync


        /// <summary>
        /// Same pattern as httpPost_loginAsync, aimed at the AToken endpoint with
        /// HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_ATOKEN. If that setting is zero or less,
        /// HttpPostMultipartTimeoutAsync falls back to the general multipart timeout.
        /// </summary>
        public static async System.Threading.Tasks.Task<Hashtable> httpPost_ATokenAsync(Dictionary<string, object> parameters)
        {
             // skip any attempt if there's no internet connectivity
            if (!App.connectivity_is_connected)
            {
                return null;
            } 
  
            Hashtable result_hashtable;
             NameValueCollection headers = raldevex_auth.get_customHeader();

            result_hashtable = await HttpPostMultipartTimeoutAsync(url_server_AToken, headers, parameters, raldevex_settings.HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_ATOKEN).ConfigureAwait(false); 
            
            if (result_hashtable != null && result_hashtable.Count > 0)
            {
                return result_hashtable;
            }
             
            return null;
        } // httpPost_ATokenAsync

        /// <summary>
        /// Same pattern for the stats endpoint. Its timeout comes from
        /// HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_STATS, and a null result covers both offline
        /// and no answer.
        /// </summary>
        public static async System.Threading.Tasks.Task<Hashtable> httpPost_stats_goalAsync(Dictionary<string, object> parameters)
        {
             // skip any attempt if there's no internet connectivity
            if (!App.connectivity_is_connected)
            {
                return null;
            } 
  
            Hashtable result_hashtable;
            NameValueCollection headers = raldevex_auth.get_customHeader();

            result_hashtable = await HttpPostMultipartTimeoutAsync(url_server_stats_goals, headers, parameters, raldevex_settings.HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_STATS).ConfigureAwait(false); 
             
            if (result_hashtable != null && result_hashtable.Count > 0)
            {
                return result_hashtable;
            }
             
            return null;
        } // httpPost_stats_goalAsync

        /// <summary>
        /// Uploads a goal. Any FormFile values in parameters become file[] parts, and the upload
        /// timeout bounds only the wait for the response after the whole body has been sent.
        /// </summary>
        public static async System.Threading.Tasks.Task<Hashtable> httpPost_upload_goalAsync(Dictionary<string, object> parameters)
        {
            // skip any attempt if there's no internet connectivity
            if ( !App.connectivity_is_connected )
            {
                return null;
            } 
  
            Hashtable result_hashtable;
            NameValueCollection headers  = raldevex_auth.get_customHeader(); 

            result_hashtable = await HttpPostMultipartTimeoutAsync(url_server_upload_goal, headers, parameters, raldevex_settings.HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_UPLOAD).ConfigureAwait(false); 
            
            if ( result_hashtable != null && result_hashtable.Count > 0 )
            {
                return result_hashtable;
            }
             
            return null;
        } // httpPost_upload_goalAsync


        #endregion async
     }
}

/*
 * Handles two outbound HTTP tasks. One posts form-encoded text and reads the reply as text; the
 * other streams a remote file to a local path, sending a Referer and a browser User-Agent.
 */
using System;
using System.Net;
using System.Text;
using System.Web;
using System.IO;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// Http请求帮助类
    /// </summary>
    public class HttpHelper
    {
        /// <summary>
        /// 提交数据
        /// </summary>
        /// <param name="postUrl"></param>
        /// <param name="postString"></param>
        /// <returns></returns>
        public static string PostData(string postUrl, string postString,string encodingName)
        {
            WebClient myWebClient = new WebClient();
            //一下语句很重要
            myWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            // The same named encoding turns the request into bytes and the reply back into text,
            // so the remote side must use it in both directions.
            byte[] postData = Encoding.GetEncoding(encodingName).GetBytes(postString);
            byte[] responseData = myWebClient.UploadData(postUrl, "POST", postData);
            return Encoding.GetEncoding(encodingName).GetString(responseData);
            
        }

        /// <summary>
        /// Post提交数据，以gb2312编码
        /// </summary>
        public static string PostData(string postUrl, string postString)
        {
            // Overload that fixes the encoding to gb2312.
            return PostData(postUrl, postString, "gb2312");
        }

        /// <summary>
        /// 下载远程文件到服务器的物理路径
        /// </summary>
        /// <param name="resUrl">远程图片url</param>
        /// <param name="filePath">要保存的本地url</param>
        public static void DownLoadFile(string resUrl ,string filePath)
        {
            // The Referer is the URL up to and including its last slash, so .../img/a.jpg gives
            // .../img/. A URL with no slash gives an empty Referer.
            string refererUri = resUrl.Substring(0, resUrl.LastIndexOf("/") + 1);

            HttpWebRequest httpRequest = WebRequest.Create(resUrl) as HttpWebRequest;
            httpRequest.AllowAutoRedirect = true;

            httpRequest.Referer = refererUri;
            httpRequest.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2.13) Gecko/20101203 Firefox/3.6.13";
            using (HttpWebResponse httpResponse = httpRequest.GetResponse() as HttpWebResponse)
            {

                //获得远程服务器上文件的输入字节流
                Stream stream = httpResponse.GetResponseStream();

                // The read buffer holds 32 KB.
                byte[] buffer = new byte[4096 * 8];

                //相当于字节计数器
                int count = 0;

                // File.Create overwrites any existing file at filePath.
                using (FileStream fileStreamReceive = File.Create(filePath))
                {

                    //循环读取文件
                    int readCount;

                    do
                    {
                        // Read returns 0 only at the end of the stream, which ends the loop. The
                        // final zero-length write does nothing.
                        readCount = stream.Read(buffer, 0, buffer.Length);

                        //把指定文件开始的readCount字节写入当前流中
                        fileStreamReceive.Write(buffer, 0, readCount);
                        count += readCount;

                
                    } while (readCount > 0);

                    fileStreamReceive.Flush();
                    fileStreamReceive.Close();
                }
                httpResponse.Close();
            }
        }
    }
}

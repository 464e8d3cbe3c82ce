/*
 * Builds an aluno's video list from a DataTable and swaps the stored video and thumbnail file
 * names for presigned Amazon S3 GET links that expire. The bucket, access keys and link lifetime
 * in hours come from appSettings into static fields, and the region is fixed to SAEast1. For each
 * row, CreateAlunoVideos calls GeneratePreSignedURL twice, signing an object key under the
 * "video/" prefix.
 */
using System;
using System.Data;
using System.Linq;
using System.Configuration;
using System.Collections.Generic;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon;
using Amazon.Runtime;
using Amazon.S3.Transfer;

namespace fentera.entity
{
    public class VideoAluno
    {
        /// <summary>
        /// Static initializers run once, when VideoAluno is first used, so later changes to
        /// appSettings don't reach these fields.
        /// </summary>
        private static string videoBucketName = System.Configuration.ConfigurationManager.AppSettings["videoBucketName"];
        private static string videoAwsAccessKeyId = System.Configuration.ConfigurationManager.AppSettings["videoAwsAccessKeyId"];
        private static string videoAwsSecretAccessKey = System.Configuration.ConfigurationManager.AppSettings["videoAwsSecretAccessKey"];
        private static RegionEndpoint videoBucketRegion = Amazon.RegionEndpoint.SAEast1;

        /// <summary>
        /// Kept as text and parsed per row; GeneratePreSignedURL passes it to AddHours, so it
        /// counts hours. A missing setting converts to 0.
        /// </summary>
        private static string presignedURLDuration = System.Configuration.ConfigurationManager.AppSettings["presignedURLDuration"];

        public Int64 id_video_recording { get; set; }
        public Int32 total_videos { get; set; }
        public string ds_titulo { get; set; }
        public string ds_video { get; set; }
        public string ds_duracao { get; set; }

        public string ds_thumbnail { get; set; }
        public string dt_post { get; set; }
        public string ds_desc { get; set; }


        public static List<VideoAluno> CreateAlunoVideos(DataTable dt)
        {
            var lstVideosAlunos = from DataRow dr in dt.Rows
                                  select new VideoAluno()
                                  {
                                      // dt_post keeps CRIADA_AT as the text Convert.ToString
                                      // gives, in the current culture's format, not a fixed
                                      // pattern.
                                      id_video_recording = Convert.ToInt64(dr["ID_VIDEO_RECORDING"]),
                                      ds_titulo = Convert.ToString(dr["DS_TITULO"]),
                                      ds_video = GeneratePreSignedURL(Convert.ToString(dr["DS_VIDEO"]), Convert.ToDouble(presignedURLDuration)),
                                      dt_post = Convert.ToString(dr["CRIADA_AT"]),
                                      ds_duracao = Convert.ToString(dr["DURACAO"]),
                                      ds_desc = Convert.ToString(dr["DS_DESCR"]),
                                      ds_thumbnail = GeneratePreSignedURL(Convert.ToString(dr["DS_THUMBNAIL"]), Convert.ToDouble(presignedURLDuration)),
                                      total_videos = Convert.ToInt32(dr["TOTAL_VIDEOS"]),

                                  };

            return lstVideosAlunos.ToList();
        }

        public static string GeneratePreSignedURL(string fileName, double duration)
        {
            string urlString = "";
            try
            {

                // Each call builds its own client and key, so concurrent calls don't share them; the
                // client is disposed when the call ends.
                using IAmazonS3 s3Client = new AmazonS3Client(videoAwsAccessKeyId,
                                              videoAwsSecretAccessKey,
                                              videoBucketRegion
                                              );

                
                // The file name itself is not escaped.
                string keyName = "video/" + fileName;


                // Expires is an absolute UTC time: duration 2 gives a link valid until two hours
                // after this call.
                GetPreSignedUrlRequest request = new GetPreSignedUrlRequest
                {
                    BucketName = videoBucketName,
                    Key = keyName,
                    Expires = DateTime.UtcNow.AddHours(duration)
                };
                urlString = s3Client.GetPreSignedURL(request);
            }
            catch (AmazonS3Exception amazonS3Exception)
            {
                throw amazonS3Exception;            
            }
            catch (Exception e)
            {
                throw e;
            }
            // Any failure is thrown again, so the initial "" is only a placeholder and is never
            // returned.
            return urlString;
        }
    }
}

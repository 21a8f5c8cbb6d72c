/*
 * Public static upload settings per category: the accepted file types and the maximum file sizes.
 * Each list alternates a file extension with its MIME type, so it holds both forms of every
 * accepted type.
 */
namespace Drabenia.Areas.Administrator.Models
{
    public class UploadUtilities
    {
        public static string[] supportedLogo = { ".png", "image/png", ".jpg", "image/jpg", ".jpeg", "image/jpeg", ".bmp", "image/bmp", ".webp", "image/webp" };
        public static string[] supportedProgramImages = { ".png", "image/png", ".jpg", "image/jpg", ".jpeg", "image/jpeg", ".bmp", "image/bmp", ".webp", "image/webp" };
        public static string[] supportedBannerImages = { ".png", "image/png", ".jpg", "image/jpg", ".jpeg", "image/jpeg", ".bmp", "image/bmp", ".webp", "image/webp" };
        public static string[] supportedArticleImages = { ".png", "image/png", ".jpg", "image/jpg", ".jpeg", "image/jpeg", ".bmp", "image/bmp", ".webp", "image/webp" };

        /// <summary>
        /// All four size limits share the same value.
        /// </summary>
        public static int maxfilesizeLogo = 1024000;
        public static int maxfilesizeBanner = 1024000;
        public static int maxfilesizeTrainingProgram = 1024000;
        public static int maxfilesizeArticle = 1024000;
    }
}

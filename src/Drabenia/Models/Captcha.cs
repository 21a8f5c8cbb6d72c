/*
 * Makes a five-character code and renders it as a PNG. The caller keeps the string from
 * GenerateCaptchaCode to check the answer and passes it to GenerateCaptchaImage, which draws noise
 * lines and then each glyph rotated on its own. The two calls share no state.
 */
using SkiaSharp;
using System;

namespace Drabenia.Models
{
    /// <summary>
    /// Makes the code a visitor must copy from an image, and the PNG image that shows it.
    /// </summary>
    public static class Captcha
    {
        const string Letters = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";

        public static string GenerateCaptchaCode()
        {
            char[] code = new char[5];
            for (int i = 0; i < code.Length; i++)
                code[i] = Letters[Random.Shared.Next(Letters.Length)];
            return new string(code);
        }

        public static CaptchaResult GenerateCaptchaImage(int width, int height, string captchaCode)
        {
            using (var bitmap = new SKBitmap(width, height))
            using (var canvas = new SKCanvas(bitmap))
            using (var line = new SKPaint { Color = SKColors.LightGray, StrokeWidth = 1, IsAntialias = true })
            using (var font = new SKFont(SKTypeface.Default, height * 0.6f))
            using (var text = new SKPaint { Color = SKColors.DarkSlateGray, IsAntialias = true })
            {
                canvas.Clear(SKColors.White);
                for (int i = 0; i < 8; i++)
                    canvas.DrawLine(Random.Shared.Next(width), Random.Shared.Next(height), Random.Shared.Next(width), Random.Shared.Next(height), line);
                // Example: width 120 and five characters give a step of 20, so the glyphs start at
                // x 12, 32, 52, 72 and 92. Height 40 gives a 24-point font on a baseline at y 28.
                float step = (float)width / (captchaCode.Length + 1);
                for (int i = 0; i < captchaCode.Length; i++)
                {
                    // Save and Restore keep each rotation to its own glyph; without them the
                    // angles would add up.
                    canvas.Save();
                    float x = step * (i + 0.6f), y = height * 0.7f;
                    canvas.RotateDegrees(Random.Shared.Next(-20, 20), x, y);
                    canvas.DrawText(captchaCode[i].ToString(), x, y, SKTextAlign.Left, font, text);
                    canvas.Restore();
                }
                using (var image = SKImage.FromBitmap(bitmap))
                using (var png = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return new CaptchaResult { CaptchaByteData = png.ToArray() };
                }
            }
        }
    }

    public class CaptchaResult
    {
        public byte[] CaptchaByteData { get; set; }
    }
}

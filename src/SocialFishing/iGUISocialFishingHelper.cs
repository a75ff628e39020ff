using System;
using UnityEngine;
using iGUI;
using IxleNor;

namespace SocialFishing
{

    public class iGUISocialFishingHelper
    {
        /// <summary>
        /// Forms the time string with letters. In this format: 9m 58s. In case if seconds == -1, returns "--:--"
        /// </summary>
        /// <param name="seconds">Seconds.</param>
        public static string FormTimeStringWithLetters(int seconds)
        {
            // Check for Eternal
            if (seconds == -1)
                return "--:--";

            // Splits the total into days, hours, minutes and seconds. For example, 90061 gives 1d
            // 1h 1m 1s.
            int days = seconds / 60 / 60 / 24;
            seconds -= days * 60 * 60 * 24;
            int hours = seconds / 60 / 60;

            seconds -= hours * 60 * 60;
            int minutes = seconds / 60;

            seconds -= minutes * 60;

            string format;

            // Only the two largest non-zero units are shown. For example, 90061 shows as "1d 1h".
            if (days > 0)
            {
                format = "{0:d}d {1:d}h";
            }
            else if (hours > 0)
            {
                format = "{1:d}h {2:d}m";
            }
            else
            {
                format = "{2:d}m {3:d}s";
            }

            return string.Format(format, days, hours, minutes, seconds);
        }

        /// <summary>
        /// Forms the time string with dots. In this format: 9:58. In case if seconds == -1, returns "--:--"
        /// </summary>
        /// <param name="seconds">Seconds.</param>
        public static string FormTimeStringWithDots(int seconds)
        {
            return FormTimeStringWithDots(seconds, true);
        }

        /// <summary>
        /// Forms string with count of casts. In this format: 1 cast, 2 casts etc
        /// </summary>
        public static string FormCastsString(int casts)
        {
            string endLetter = casts == 1 ? string.Empty : "s";

            return casts + " cast" + endLetter;
        }

        /// <summary>
        /// Forms the time string with dots. In this format: 9:58, blinking only if specified. In case if seconds == -1, returns "--:--".
        /// </summary>
        public static string FormTimeStringWithDots(int seconds, bool blink)
        {
            // Check for Eternal
            if (seconds == -1)
                return "--:--";

            string format;

            // Negative values, other than -1, are shown with a leading minus sign.
            if (seconds < 0)
            {
                seconds = -seconds;
                // When blinking, the colon is replaced by a space on odd seconds of MainTimer, so
                // it flashes once per second.
                format = !blink || MainTimer.Now.Second % 2 == 0 ? "-{0:d}:{1:d2}" : "-{0:d} {1:d2}";
            }
            else
            {
                format = !blink || MainTimer.Now.Second % 2 == 0 ? "{0:d}:{1:d2}" : "{0:d} {1:d2}";
            }

            var timeSpan = TimeSpan.FromSeconds(seconds);

            var displayedHours = 0;
            var displayedMinuts = 0;

            // From one hour up the pair is hours:minutes, and below an hour it is minutes:seconds.
            // For example, 3725 shows as "1:02" and 125 shows as "2:05".
            if (timeSpan.TotalHours >= 1)
            {
                displayedHours = (int)timeSpan.TotalHours;
                displayedMinuts = timeSpan.Minutes;
            }
            else
            {
                displayedHours = timeSpan.Minutes;
                displayedMinuts = timeSpan.Seconds;
            }

            return string.Format(format, displayedHours, displayedMinuts);
        }

        /// <summary>
        /// According to image's texture size makes image's size the same.
        /// </summary>
        public static void AdjustImageSizeByTextureSize(iGUIImage image)
        {
            image.setWidth(image.image.width);
            image.setHeight(image.image.height);
        }

        public static string FormatWeightString(float weight)
        {
            // The whole part is shown as pounds. The fraction is shown in sixteenths, so 2.5 gives 2
            // and 8.
            int pounds = (int)weight;
            int ounces = Mathf.FloorToInt((weight - pounds) * 16);
            return string.Format(Localization.Translate("IDS_FISH_WEIGHT", pounds, ounces));
        }
    }
}

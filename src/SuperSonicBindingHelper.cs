/*
 * Adds user attributes to a caller-supplied parameter dictionary under fixed keys: a gender
 * string, an age group number and a creation date. The date is paired with a signature, an MD5 sum
 * over the user id, the formatted date and a private key read from configuration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class SuperSonicBindingHelper
{
    public static void AddGenderToParameters(Dictionary<string, object> parameters, bool isMale)
    {
        string key = "applicationUserGender";
        if (isMale)
        {
            // Dictionary.Add throws if the key already exists, so each method can run only once
            // per dictionary.
            parameters.Add(key, "male");
        }
        else
        {
            parameters.Add(key, "female");
        }
    }

    /// <summary>
    /// Age group: 0 = 0-12, 1 = 13-17, 2 = 18-20, 3 = 21-24, 4 = 25-34, 5 = 35-44, 6 = 45-54, 7 = 55-64, 8 = 65 and older
    /// </summary>
    public static void AddAgeToParameters(Dictionary<string, object> parameters, int age)
    {
        string key = "applicationUserAgeGroup";
        // Ages under 13, negatives included, stay in group 0; age 30 fails each check down to 25
        // and gets 4.
        int value = 0;
        if (age >= 65)
        {
            value = 8;
        }
        else if (age >= 55)
        {
            value = 7;
        }
        else if (age >= 45)
        {
            value = 6;
        }
        else if (age >= 35)
        {
            value = 5;
        }
        else if (age >= 25)
        {
            value = 4;
        }
        else if (age >= 21)
        {
            value = 3;
        }
        else if (age >= 18)
        {
            value = 2;
        }
        else if (age >= 13)
        {
            value = 1;
        }
        parameters.Add(key, value);
    }

    /// <summary>
    /// Application User Creation Date: when the user was created in your system. 
    /// </summary>
    public static void AddCreationDateToParameters(Dictionary<string, object> parameters, string userId, DateTime date)
    {
        string key = "applicationUserCreationDate";
        // The en-US culture keeps the date text stable across machine cultures, and the time of
        // day is dropped.
        string dateStr = date.ToString("yyyy-MM-dd", new CultureInfo("en-US"));
        parameters.Add(key, dateStr);

        IxleNor.ConfigReader config = new IxleNor.ConfigReader(@"_Configs/ssad");
        string privKey = config.GetValue("app_priv_key");
        key = "applicationUserCreationDateSignature";
        // The hash uses the same dateStr stored above, joined to the id and key with no
        // separators.
        parameters.Add(key, IxleNor.Common.StringHelper.Md5Sum(userId + dateStr + privKey));
    }
}

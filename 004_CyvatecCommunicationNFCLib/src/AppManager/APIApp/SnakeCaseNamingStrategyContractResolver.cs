/*
 * Makes Json.NET expect snake_case keys by inserting an underscore before an uppercase letter that
 * follows a lowercase letter or digit, then lowercasing: "CardFamily" becomes "card_family", while
 * "APIUrl" becomes "apiurl" because the "U" follows an uppercase letter.
 */
using System;
using System.Text.RegularExpressions;

using Newtonsoft.Json.Serialization;

namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp
{
    internal class SnakeCaseNamingStrategyContractResolver : DefaultContractResolver
    {
        protected override string ResolvePropertyName(string input)
        {
            string output = Regex.Replace(input, "(?<=[a-z0-9])[A-Z]", m => "_" + m.Value);
            output = output.ToLowerInvariant();
            return output;
        }
    }
}

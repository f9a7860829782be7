using System.Text;

namespace TelraTia.Extensions
{
    /// <summary>
    /// Converts between enum value names (GRIFFIN_ROCK) and the asset, prefab and save-key names
    /// built from them (GriffinRock).
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// "GRIFFIN_ROCK" gives "GriffinRock": each underscore-separated word capitalised, joined.
        /// </summary>
        public static string EnumToAssetName(this string self)
        {
            StringBuilder builder = new StringBuilder(self.Length);
            string[] words = self.Split('_');
            for (int i = 0; i < words.Length; i++)
            {
                if (words[i].Length == 0)
                {
                    continue;
                }
                builder.Append(char.ToUpperInvariant(words[i][0]));
                builder.Append(words[i].Substring(1).ToLowerInvariant());
            }
            return builder.ToString();
        }

        /// <summary>
        /// "GriffinRock" gives "GRIFFIN_ROCK": an underscore before each capital after the first.
        /// </summary>
        public static string AssetNameToEnum(this string self)
        {
            StringBuilder builder = new StringBuilder(self.Length + 4);
            for (int i = 0; i < self.Length; i++)
            {
                if (i > 0 && char.IsUpper(self[i]))
                {
                    builder.Append('_');
                }
                builder.Append(char.ToUpperInvariant(self[i]));
            }
            return builder.ToString();
        }
    }
}

/*
 * Reads localized text from the string_res table, choosing the Russian or English column from
 * AppResources.GetCurrentLanguage. GetString fetches one entry through a bound @id parameter.
 * GetStringResourcesByIds fetches many entries in a single OR query and returns Id/Value pairs,
 * which SignDbHelper matches back to its signs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Assets.Resources;

namespace Assets.Scripts.Db
{
    public class StringDbHelper
    {
        /// <summary>
        /// Returns an empty string when no row matches, including when stringId is null and is
        /// bound as DBNull. It also returns an empty string when the language is neither Rus nor
        /// Eng. If several rows match, the last one wins.
        /// </summary>
        public static string GetString(object stringId)
        {
            var language = AppResources.GetCurrentLanguage();
            var value = string.Empty;
            IDbConnection dbcon = DbConnection.GetDbConnection();

            var cmdText = @"
SELECT id,
       rus_string,
       eng_string
  FROM string_res
WHERE id=@id";

            using (var cmd = dbcon.CreateCommand())
            {
                cmd.CommandText = cmdText;
                var idParameter = cmd.CreateParameter();
                idParameter.ParameterName = "@id";
                idParameter.Value = stringId ?? DBNull.Value;
                cmd.Parameters.Add(idParameter);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        switch (language)
                        {
                            case Language.Rus:
                                value = reader.GetString(1);
                                break;
                            case Language.Eng:
                                value = reader.GetString(2);
                                break;
                        }
                    }
                }
            }
            return value;
        }

       /// <summary>
       /// Returns an empty list without querying when no ids are given. Ids with no row in
       /// string_res are simply absent from the result. For a language other than Rus or Eng, each
       /// item's Value stays null.
       /// </summary>
       internal static List<StringResource> GetStringResourcesByIds(List<long> stringResourcesIds)
       {
          var language = AppResources.GetCurrentLanguage();
          List<StringResource> items = new List<StringResource>();
          if (stringResourcesIds.Count == 0)
             return items;
          IDbConnection dbcon = DbConnection.GetDbConnection();
          // For example, ids [12, 40] give " id = 12  OR  id = 40 ".
          var idConditions = String.Join(" OR ", stringResourcesIds.Select(id => string.Format(" id = {0} ", id.ToString())).ToArray());
          var cmdText = string.Format(@"
SELECT id,
       rus_string,
       eng_string
  FROM string_res
WHERE {0}", idConditions);

          using (var cmd = dbcon.CreateCommand())
          {
             cmd.CommandText = cmdText;
             using (var reader = cmd.ExecuteReader())
             {
                while (reader.Read())
                {
                   var item = new StringResource();
                   item.Id = reader.GetInt64(0);
                   switch (language)
                   {
                      case Language.Rus:
                         item.Value = reader.GetString(1);
                         break;
                      case Language.Eng:
                         item.Value = reader.GetString(2);
                         break;
                   }
                   items.Add(item);
                }
             }
          }
          return items;
       }
    }

   /// <summary>
   /// Holds one id and its text in the current language.
   /// </summary>
   internal class StringResource
    {
      public long Id;
      public string Value;
    }
}

/*
 * Reads banknote records from the database for a nominal value and a modification year. Each query
 * creates a command on the connection from DbConnection.GetDbConnection, binds its inputs as
 * parameters and copies the rows into plain result objects: BanknoteImage for picture paths,
 * BanknoteInfo for description text and BanknoteData for the full viewer state. In GetBanknoteData
 * the first query finds the modification id that the later picture and sign queries filter on, so
 * it must run first. Where a query returns several rows, each field keeps the values of the last
 * row read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Assets.Scripts.Db
{
    public static class BanknoteDbHelper
    {
        /// <summary>
        /// Binds a value by name; a null becomes DBNull.Value, so the parameter is sent as SQL NULL
        /// instead of being left without a value.
        /// </summary>
        private static void AddParameter(System.Data.IDbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Returns a long when the text parses as one and the original string otherwise; e.g.
        /// "1997" becomes 1997L, while "1997a" stays a string, so the year is compared as a number
        /// whenever it can be.
        /// </summary>
        private static object GetNumberValue(string value)
        {
            long number;
            if (long.TryParse(value, out number))
            {
                return number;
            }
            return value;
        }

        public static BanknoteImage GetBanknoteImage(long modificationId, string bnkSide)
        {
            var image = new BanknoteImage() { ModificationId = modificationId, BnkSide = bnkSide };
            var dbConnection = DbConnection.GetDbConnection();

            var sql = @"SELECT pic_a, pic_r
                    FROM picture AS p
                    WHERE p.modification_id = @modificationId
                    AND p.pic_light_code = 'vl' ";


            using (var dbcmd = dbConnection.CreateCommand())
            {
                dbcmd.CommandText = sql;
                AddParameter(dbcmd, "@modificationId", modificationId);
                using (var reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Side "1" takes pic_a as the main image and pic_r as the back, and any
                        // other side value swaps them. With no matching row, both paths stay null.
                        image.ImagePath = reader.GetString(bnkSide == "1" ? 0 : 1);
                        image.BackImagePath = reader.GetString(bnkSide == "1" ? 1 : 0); 
                    }
                }
            }

            return image;
        }

        public static BanknoteData GetBanknoteData(string nominal, string modification, string side, string lightStr)
        {
            var data = new BanknoteData();
            var dbConnection = DbConnection.GetDbConnection();

            string sql =
                "SELECT modification_name, modification_verifiability, modification_id " +
                "FROM modification AS m " +
                "JOIN nominal AS n ON n.nominal_id = m.nominal_id " +
                "WHERE n.nominal_value = @nominal " +
                "  AND m.modification_year = @modification";

            using (var dbcmd = dbConnection.CreateCommand())
            {
                dbcmd.CommandText = sql;
                AddParameter(dbcmd, "@nominal", nominal);
                AddParameter(dbcmd, "@modification", GetNumberValue(modification));
                using (var reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        data.modification_name = StringDbHelper.GetString(reader.GetValue(0));
                        data.modification_verifiability = reader.GetBoolean(1);
                        data.modification_id = reader.GetInt64(2);
                    }
                }
            }

            // Uses the id found above; if no modification matched, modification_id is still 0 and
            // the later queries filter on 0.
            sql = "SELECT p.pic_light_code FROM picture AS p WHERE p.modification_id = @modificationId GROUP BY p.pic_light_code";


            // GROUP BY yields each light code once; e.g. two 'vl' pictures give one 'vl' entry.
            var lightCodes = new List<string>();

            using (var dbcmd = dbConnection.CreateCommand())
            {
                dbcmd.CommandText = sql;
                AddParameter(dbcmd, "@modificationId", data.modification_id);
                using (var reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lightCodes.Add(reader.GetString(0));
                    }
                }
            }

            data.Lights = lightCodes.ToArray();

            // Picture paths for the requested light code; lightStr is bound as given, so a code
            // with no pictures leaves pic_a and pic_r null.
            sql = "SELECT p.pic_a, p.pic_r FROM picture AS p WHERE p.modification_id = @modificationId   AND p.pic_light_code = @lightCode ";

            using (var dbcmd = dbConnection.CreateCommand())
            {
                dbcmd.CommandText = sql;
                AddParameter(dbcmd, "@modificationId", data.modification_id);
                AddParameter(dbcmd, "@lightCode", lightStr);
                using (var reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        data.pic_a = reader.GetString(0);
                        data.pic_r = reader.GetString(1);
                    }
                }
            }

            // Counts the years first so the array can be sized before the rows are read; the next
            // query uses the same filter, so e.g. 3 counted rows fill indices 0..2.
            sql = "SELECT count(modification_year) FROM modification AS m JOIN nominal AS n ON n.nominal_id = m.nominal_id WHERE n.nominal_value = @nominal ";

            long modificationResultCount = 0;

            using (var dbcmd = dbConnection.CreateCommand())
            {
                dbcmd.CommandText = sql;
                AddParameter(dbcmd, "@nominal", nominal);
                using (var reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The count is read as a 32-bit int and widened into the long.
                        modificationResultCount = reader.GetInt32(0);
                    }
                }
            }

            data.Modifications = new long[modificationResultCount];

            sql = "SELECT modification_year FROM modification AS m JOIN nominal AS n ON n.nominal_id = m.nominal_id WHERE n.nominal_value = @nominal ";

            using (var dbcmd = dbConnection.CreateCommand())
            {
                dbcmd.CommandText = sql;
                AddParameter(dbcmd, "@nominal", nominal);
                using (var reader = dbcmd.ExecuteReader())
                {
                    int index = 0;
                    while (reader.Read())
                    {
                        data.Modifications[index] = reader.GetInt64(0);
                        index++;
                    }
                }
            }

            // The SQL drops signs that lack either coordinate, so X and Y can be read as floats.
            sql = @"SELECT sign_side, sign_type_id, sign_id, sign_x, sign_y 
                      FROM sign AS s
                      WHERE s.modification_id = @modificationId
                            AND sign_x IS NOT NULL AND sign_y IS NOT NULL";

            using (var dbcmd = dbConnection.CreateCommand())
            {
                dbcmd.CommandText = sql;
                AddParameter(dbcmd, "@modificationId", data.modification_id);
                using (var reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var signSide = reader.GetInt32(0);

                        var sign = new Sign
                        {
                            Type = reader.GetInt64(1),
                            SignType = (SignType)reader.GetInt64(1),
                            Id = reader.GetInt64(2),
                            X = reader.GetFloat(3),
                            Y = reader.GetFloat(4),
                        };

                        // Side 1 goes to the front list; every other side value goes to
                        // SignsBottom.
                        if(signSide == 1)
                        {
                            data.SignsFront.Add(sign);
                        }
                        else
                        {
                            data.SignsBottom.Add(sign);
                        }
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Uses the same modification lookup as GetBanknoteData but returns the four text columns;
        /// with no match, all four stay null.
        /// </summary>
        public static BanknoteInfo GetBanknoteInfo(string nominal, string modification)
        {
            var info = new BanknoteInfo();

            var dbConnection = DbConnection.GetDbConnection();

            string sql =
                "SELECT modification_name, modification_fullname, modification_param, modification_description " +
                "FROM modification AS m " +
                "JOIN nominal AS n ON n.nominal_id = m.nominal_id " +
                "WHERE n.nominal_value = @nominal " +
                "  AND m.modification_year = @modification";

            using (var dbcmd = dbConnection.CreateCommand())
            {
                dbcmd.CommandText = sql;
                AddParameter(dbcmd, "@nominal", nominal);
                AddParameter(dbcmd, "@modification", GetNumberValue(modification));
                using (var reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        info.modification_name = StringDbHelper.GetString(reader.GetValue(0));
                        info.modification_fullname = StringDbHelper.GetString(reader.GetValue(1));
                        info.modification_param = StringDbHelper.GetString(reader.GetValue(2));
                        info.modification_description = StringDbHelper.GetString(reader.GetValue(3));
                    }
                }
            }

            return info;
        }
    }

    /// <summary>
    /// Text fields of one modification, filled by GetBanknoteInfo.
    /// </summary>
    public class BanknoteInfo
    {
        public string modification_name;

        public string modification_fullname;

        public string modification_param;

        public string modification_description;
    }

    /// <summary>
    /// Everything GetBanknoteData gathers for one modification: picture paths for one light, the
    /// available light codes and years, and the positioned signs for each side.
    /// </summary>
    public class BanknoteData
    {
        /// <summary>
        /// The sign lists are created here so GetBanknoteData can Add to them directly; Lights and
        /// Modifications stay null until it assigns them.
        /// </summary>
        public BanknoteData()
        {
            SignsFront = new List<Sign>();
            SignsBottom = new List<Sign>();
        }

        public string[] Lights { get; internal set; }

        public long[] Modifications { get; internal set; }

        public string modification_name;

        public bool modification_verifiability;

        public long modification_id;

        public string pic_a;

        public string pic_r;

        public List<Sign> SignsFront { get; internal set; }

        public List<Sign> SignsBottom { get; internal set; }
    }

    /// <summary>
    /// Front and back picture paths for one modification, filled by GetBanknoteImage.
    /// </summary>
    public class BanknoteImage
    {
        public long ModificationId;
        public string BnkSide;

        public string ImagePath; 
        public string BackImagePath;
    }
}

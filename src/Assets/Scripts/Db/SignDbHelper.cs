/*
 * Loads the signs of one banknote modification and side from the SQLite database, then fills in
 * each sign's image resources and localized texts. GetSignInfoItemsForBnk runs one query for the
 * sign rows, optionally narrowed to the type of a given sign. It then gathers every resource id
 * and string id from those rows and fetches them in two batched queries before linking the results
 * back to each sign. Every query uses the shared connection from DbConnection.GetDbConnection, and
 * none of these methods closes it. SignInfoResult and SignResource hold the rows, and their
 * getters turn nullable columns into Unity vectors with defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Db
{
    public static class SignDbHelper
    {
        /// <summary>
        /// Returns -1 when no sign row matches. If several rows match, the last one read wins.
        /// </summary>
        public static long GetSignModificationId(long signId)
        {
            // -1 is the result when nothing is found, since real ids are read from the table.
            long modificationId = -1;
            var dbcon = DbConnection.GetDbConnection();

            var cmdText = string.Format(@"
SELECT     
    s.modification_id   
FROM sign AS s
WHERE s.sign_id = '{0}'", signId);

            using (var cmd = dbcon.CreateCommand())
            {
                cmd.CommandText = cmdText;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        modificationId = reader.GetInt64(0);
                    }
                }
            }
            return modificationId;
        }

        /// <summary>
        /// Keeps only signs that share the sign_type_id of the sign with id signId. If that sign is
        /// not found, every sign of the side is returned.
        /// </summary>
        public static List<SignInfoResult> GetSignInfoItemsForBnkByType(long modificationId, string bnkSide, long signId)
        {
            return GetSignInfoItemsForBnk(modificationId, bnkSide, signId);
        }

        /// <summary>
        /// Returns every sign of the modification on the given side, with no type filter.
        /// </summary>
        public static List<SignInfoResult> GetSignInfoItemsForBnk(long modificationId, string bnkSide)
        {
            return GetSignInfoItemsForBnk(modificationId, bnkSide, null);
        }

        /// <summary>
        /// The result list is sorted by type and show type, and its resource and text fields are
        /// already resolved. Sign rows with no match on sign_type come back empty, because the
        /// query uses an inner JOIN.
        /// </summary>
        private static List<SignInfoResult> GetSignInfoItemsForBnk(long modificationId, string bnkSide, long? signId)
        {
            List<SignInfoResult> items = new List<SignInfoResult>();

            IDbConnection dbcon = DbConnection.GetDbConnection();

            // The reader loop below reads columns by position, so the order of this SELECT list
            // must match the offset sequence exactly. modificationId is a long formatted straight
            // into the SQL, while the side value is bound through the @side parameter.
            string cmdText = string.Format(@"
SELECT 
    s.sign_id,
    st.sign_type_description,     
    s.sign_name, 
    s.sign_description,
    s.sign_side, 
    s.sign_type_id, 
    s.modification_id,
    s.sign_x, 
    s.sign_y, 
    s.sign_min_x, 
    s.sign_min_y, 
    s.sign_max_x, 
    s.sign_max_y,

    s.sign_show_type,
    s.sign_res1,
    s.sign_res2,
    s.sign_res3,
    s.sign_res4,
    s.sign_res5,
    s.sign_view_rotate_angle,
    s.sign_loupe_scale_value

FROM sign AS s
JOIN sign_type AS st 
    ON st.sign_type_id = s.sign_type_id
WHERE s.modification_id = {0}
AND s.sign_side=@side", modificationId);

            // For example, if signId names a sign whose sign_type_id is 3, the query gains "AND
            // s.sign_type_id = 3". A lookup result of -1 (sign not found) fails the typeId > 0
            // check, so no filter is added.
            if (signId != null)
            {
                long typeId = GetSignTypeById(dbcon, (long)signId);
                if (typeId > 0)
                {
                    cmdText += String.Format(@"
AND s.sign_type_id = {0}
", typeId);
                }
            }

            using (var cmd = dbcon.CreateCommand())
            {
                cmd.CommandText = cmdText;
                var sideParameter = cmd.CreateParameter();
                sideParameter.ParameterName = "@side";
                // A null bnkSide is bound as DBNull. In SQL, "sign_side = NULL" is never true, so
                // a null side returns an empty list.
                sideParameter.Value = (object)bnkSide ?? DBNull.Value;
                cmd.Parameters.Add(sideParameter);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        SignInfoResult item = new SignInfoResult();
                        // offset is incremented once per column, in the same order as the SELECT
                        // list above.
                        var offset = 0;
                        item.sign_id = reader.GetInt64(offset++);
                        // The type description, name and description columns hold string resource
                        // ids, not text. The text is filled in later from string_res.
                        item.sign_type_description_resid = reader.GetValue(offset++).GetNullLong();
                        item.sign_name_resid = reader.GetValue(offset++).GetNullLong();
                        item.sign_description_resid = reader.GetValue(offset++).GetNullLong();
                        item.sign_side = reader.GetInt64(offset++);
                        item.sign_type_id = reader.GetInt64(offset++);
                        item.modification_id = reader.GetInt64(offset++);
                        item.sign_x = reader.GetFloat(offset++);
                        item.sign_y = reader.GetFloat(offset++);
                        item.sign_min_x = reader.GetFloat(offset++);
                        item.sign_min_y = reader.GetFloat(offset++);
                        item.sign_max_x = reader.GetFloat(offset++);
                        item.sign_max_y = reader.GetFloat(offset++);

                        item.sign_show_type = reader.GetValue(offset++).GetNullLong();
                        item.sign_res1_id = reader.GetValue(offset++).GetNullLong();
                        item.sign_res2_id = reader.GetValue(offset++).GetNullLong();
                        item.sign_res3_id = reader.GetValue(offset++).GetNullLong();
                        item.sign_res4_id = reader.GetValue(offset++).GetNullLong();
                        item.sign_res5_id = reader.GetValue(offset++).GetNullLong();

                        item.sign_view_rotate_angle = reader.GetValue(offset++).GetNullFloat();
                        item.sign_loupe_scale_value = reader.GetValue(offset++).GetNullFloat();

                        items.Add(item);
                    }
                }
            }
            // Ties on sign_type_id are ordered by sign_show_type, and a null show type sorts
            // before any value. OrderBy is stable, so rows that tie on both keep the order the
            // query returned them in.
            items = items.OrderBy(item => item.sign_type_id).ThenBy(item => item.sign_show_type).ToList();

            // Ids are collected for all signs so that resources and strings cost two queries in
            // total, not one per sign. Duplicate ids are not removed; they only repeat a condition
            // in the OR list.
            List<long> signResourceIds = new List<long>();
            List<long> stringResourceIds = new List<long>();
            foreach (var sign in items)
            {
                if (sign.sign_res1_id != null)
                    signResourceIds.Add((long)sign.sign_res1_id);
                if (sign.sign_res2_id != null)
                    signResourceIds.Add((long)sign.sign_res2_id);
                if (sign.sign_res3_id != null)
                    signResourceIds.Add((long)sign.sign_res3_id);
                if (sign.sign_res4_id != null)
                    signResourceIds.Add((long)sign.sign_res4_id);
                if (sign.sign_res5_id != null)
                    signResourceIds.Add((long)sign.sign_res5_id);

                if (sign.sign_type_description_resid != null)
                    stringResourceIds.Add((long)sign.sign_type_description_resid);
                if (sign.sign_description_resid != null)
                    stringResourceIds.Add((long)sign.sign_description_resid);
               if (sign.sign_name_resid != null)
                  stringResourceIds.Add((long)sign.sign_name_resid);
            }

            // Both helpers return an empty list without querying when given no ids.
            var stringResources = StringDbHelper.GetStringResourcesByIds(stringResourceIds);
            var signResources = SignDbHelper.GetSignResourceByIds(signResourceIds);

            // Each slot is matched by a linear search over the fetched resources. A slot whose id
            // has no row in sign_res stays null.
            foreach (var signInfoRezItem in items)
            {
                if (signInfoRezItem.sign_res1_id != null)
                {
                    signInfoRezItem.sign_res1 = signResources.FirstOrDefault(o => o.sign_res_id == signInfoRezItem.sign_res1_id);
                }
                if (signInfoRezItem.sign_res2_id != null)
                {
                    signInfoRezItem.sign_res2 = signResources.FirstOrDefault(o => o.sign_res_id == signInfoRezItem.sign_res2_id);
                }
                if (signInfoRezItem.sign_res3_id != null)
                {
                    signInfoRezItem.sign_res3 = signResources.FirstOrDefault(o => o.sign_res_id == signInfoRezItem.sign_res3_id);
                }
                if (signInfoRezItem.sign_res4_id != null)
                {
                    signInfoRezItem.sign_res4 = signResources.FirstOrDefault(o => o.sign_res_id == signInfoRezItem.sign_res4_id);
                }
                if (signInfoRezItem.sign_res5_id != null)
                {
                    signInfoRezItem.sign_res5 = signResources.FirstOrDefault(o => o.sign_res_id == signInfoRezItem.sign_res5_id);
                }

               // When the resid is null, the comparison with a long Id is false for every entry.
               // The lookup then gives null, and the text field keeps its default null.
               var signTypeDescriptionResource = stringResources.FirstOrDefault(o => o.Id == signInfoRezItem.sign_type_description_resid);
               if (signTypeDescriptionResource != null)
                     signInfoRezItem.sign_type_description = signTypeDescriptionResource.Value;

               var signNameResource = stringResources.FirstOrDefault(o => o.Id == signInfoRezItem.sign_name_resid);
               if (signNameResource != null)
                  signInfoRezItem.sign_name = signNameResource.Value;

               var signDescriptionResource = stringResources.FirstOrDefault(o => o.Id == signInfoRezItem.sign_description_resid);
               if (signDescriptionResource != null)
                  signInfoRezItem.sign_description = signDescriptionResource.Value;
            }
            return items;
        }

        /// <summary>
        /// Returns -1 when no sign has this id, which GetSignInfoItemsForBnk treats as "no type
        /// filter".
        /// </summary>
        private static long GetSignTypeById(IDbConnection dbcon, long signId)
        {
            string cmdText = String.Format(@"
SELECT 
sign_type_id
FROM sign
WHERE sign_id = {0}
", signId);
            long typeId = -1;
            using (var cmd = dbcon.CreateCommand())
            {
                cmd.CommandText = cmdText;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        typeId = reader.GetInt64(0);
                    }
                }
            }
            return typeId;
         }

        /// <summary>
        /// Builds a WHERE clause of OR-joined equality tests. For example, ids [5, 7] produce "
        /// res.sign_res_id = 5  OR  res.sign_res_id = 7 ". The early return for an empty list
        /// avoids sending "WHERE" with nothing after it. Rows come back in database order, so
        /// callers match them by sign_res_id.
        /// </summary>
        private static List<SignResource> GetSignResourceByIds(List<long> signResourceIds)
        {
            List<SignResource> items = new List<SignResource>();
            if (signResourceIds.Count == 0)
                return items;
            var dbcon = DbConnection.GetDbConnection();
            var idConditions = String.Join(" OR ", signResourceIds.Select(id => string.Format(" res.sign_res_id = {0} ", id.ToString())).ToArray());
            var cmdText = string.Format(@"
SELECT 
res.sign_res_id,
res.res_path,
res.pos_x,
res.pos_y,
res.pos_z,
res.width,
res.height,
res.scale_x,
res.scale_y,
res.scale_z,
res.move_min_x,
res.move_min_y,
res.move_max_x,
res.move_max_y,

res.rot_x,
res.rot_y,
res.rot_z,

res.pivot_x,
res.pivot_y,

res.layer

FROM sign_res AS res

WHERE {0}", idConditions);

            using (var cmd = dbcon.CreateCommand())
            {
                cmd.CommandText = cmdText;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Indices 0 to 19 follow the SELECT list order. sign_id is not selected,
                        // so it stays 0 on these objects.
                        items.Add(new SignResource
                        {
                            sign_res_id = reader.GetInt64(0),
                            res_path = reader.GetString(1),
                            pos_x = reader.GetValue(2).GetNullFloat(),
                            pos_y = reader.GetValue(3).GetNullFloat(),
                            pos_z = reader.GetValue(4).GetNullFloat(),
                            width = reader.GetValue(5).GetNullFloat(),
                            height = reader.GetValue(6).GetNullFloat(),
                            scale_x = reader.GetValue(7).GetNullFloat(),
                            scale_y = reader.GetValue(8).GetNullFloat(),
                            scale_z = reader.GetValue(9).GetNullFloat(),
                            move_min_x = reader.GetValue(10).GetNullFloat(),
                            move_min_y = reader.GetValue(11).GetNullFloat(),
                            move_max_x = reader.GetValue(12).GetNullFloat(),
                            move_max_y = reader.GetValue(13).GetNullFloat(),
                            rot_x = reader.GetValue(14).GetNullFloat(),
                            rot_y = reader.GetValue(15).GetNullFloat(),
                            rot_z = reader.GetValue(16).GetNullFloat(),
                            pivot_x = reader.GetValue(17).GetNullFloat(),
                            pivot_y = reader.GetValue(18).GetNullFloat(),
                            layer = reader.GetValue(19).GetNullLong(),
                        });
                    }
                }
            }
            return items;
        }

    }

    /// <summary>
    /// Holds one sign row. The *_resid and sign_resN_id fields hold ids from the query, and the
    /// matching text and SignResource fields are set by GetSignInfoItemsForBnk.
    /// </summary>
    public class SignInfoResult
    {
        public long sign_id;
        public long? sign_type_description_resid;
        public string sign_type_description;
        public long? sign_name_resid;
        public string sign_name;
        public long? sign_description_resid;
        public string sign_description;
        public long sign_side;
        public long sign_type_id;
        public long modification_id;
        public float sign_x;
        public float sign_y;
        public float sign_min_x;
        public float sign_min_y;
        public float sign_max_x;
        public float sign_max_y;
        public long? sign_show_type;
        public long? sign_res1_id;
        public long? sign_res2_id;
        public long? sign_res3_id;
        public long? sign_res4_id;
        public long? sign_res5_id;
        public float? sign_view_rotate_angle;
        public float? sign_loupe_scale_value;

        public SignResource sign_res1;
        public SignResource sign_res2;
        public SignResource sign_res3;
        public SignResource sign_res4;
        public SignResource sign_res5;

        /// <summary>
        /// A plain cast, so a sign_type_id with no matching enum member still yields a SignType
        /// value.
        /// </summary>
        public SignType SignType { get { return (SignType)sign_type_id; } }
        /// <summary>
        /// Worked example: sign_min_y 0.1 and sign_max_y 0.3 give (0.3 - 0.1) * 1800 = 360.
        /// SignHeight likewise scales the x extent by 800.
        /// </summary>
        public float SignWidth { get { return (sign_max_y - sign_min_y) * 1800.0f; } }
        public float SignHeight { get { return (sign_max_x - sign_min_x) * 800.0f; } }

        /// <summary>
        /// Always returns five entries in slot order, with unlinked slots as null, so index i
        /// corresponds to sign_res(i+1).
        /// </summary>
        public List<SignResource> SignResources
        {
            get
            {
                var result = new List<SignResource>();
                result.Add(sign_res1);
                result.Add(sign_res2);
                result.Add(sign_res3);
                result.Add(sign_res4);
                result.Add(sign_res5);
                return result;
            }
        }

        /// <summary>
        /// After null slots are dropped, list positions no longer match slot numbers.
        /// </summary>
        public List<SignResource> NotNullSignResources
        {
            get
            {
                return SignResources.Where(o => o != null).ToList();
            }
        }

        /// <summary>
        /// Gives a uniform scale on all three axes, using 3 when no loupe scale value is stored.
        /// </summary>
        internal Vector3 GetLoupeScale()
        {
            return new Vector3(
                sign_loupe_scale_value ?? 3.0f,
                sign_loupe_scale_value ?? 3.0f,
                sign_loupe_scale_value ?? 3.0f);
         }
    }

    /// <summary>
    /// Holds one sign_res row. The getters below replace missing values with neutral defaults so
    /// callers can apply them directly to a transform.
    /// </summary>
    public class SignResource
    {
        /// <summary>
        /// Not filled by GetSignResourceByIds, so it is 0 on resources loaded there.
        /// </summary>
        public long sign_id;
        public long sign_res_id;
        public string res_path;
        public float? pos_x;
        public float? pos_y;
        public float? pos_z;

        public float? width;
        public float? height;

        public float? scale_x;
        public float? scale_y;
        public float? scale_z;

        public float? move_min_x;
        public float? move_min_y;
        public float? move_max_x;
        public float? move_max_y;

        public float? rot_x;
        public float? rot_y;
        public float? rot_z;

        public float? pivot_x;
        public float? pivot_y;

        public long? layer;

        /// <summary>
        /// Missing coordinates become 0.
        /// </summary>
        public Vector3 GetPosition()
        {
            return new Vector3(pos_x ?? 0, pos_y ?? 0, pos_z ?? 0);
        }
        public Vector2 GetPivot()
        {
            return new Vector2(pivot_x ?? 0, pivot_y ?? 0);
        }
        public Vector2 GetSize()
        {
            return new Vector2(width ?? 0, height ?? 0);
        }

        public Quaternion GetRotation()
        {
            // The values are Euler angles in degrees; missing ones are 0, which gives no rotation.
            return Quaternion.Euler(rot_x ?? 0, rot_y ?? 0, rot_z ?? 0);
        }

        /// <summary>
        /// Missing scale components default to 1, so an unset axis keeps its size instead of
        /// collapsing to zero.
        /// </summary>
        internal Vector3 GetScale()
        {
            return new Vector3(scale_x ?? 1, scale_y ?? 1, scale_z ?? 1);
        }

        /// <summary>
        /// A missing layer becomes 0.
        /// </summary>
        internal long GetLayer()
        {
            return layer ?? 0;
        }
    }
}

/*
 * Tests configuration lookups, ID and serial generation, and the JSON and tree string builders
 * against the shared test database. Each test seeds its rows with Db.Insert and then compares the
 * library's output to exact strings, so these expectations fix escaping, separators, quoting and
 * trailing commas. All test classes write to one database file, so each test uses its own config
 * names and ID types. The serial-pool test clears its row first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Common.Config;
using Common.DataBase;
using Xunit;
using ZYARSBLL;
using ZYUtilTools;

namespace Common.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ConfigContentPrefersPrefixedKey()
        {
            // Three rows are seeded so that "Mode" has both a "T_"-prefixed and a plain row, while
            // "Plain" has only a plain row. The prefixed value wins, a plain-only name falls back
            // to its plain row, and an unknown name gives "" rather than null.
            Db.Insert("[COMM].[COMM].[CONFIG_DRUG]", "CONFIG_NAME", "T_Mode", "CONFIG_VALUE", "prefixed");
            Db.Insert("[COMM].[COMM].[CONFIG_DRUG]", "CONFIG_NAME", "Mode", "CONFIG_VALUE", "plain");
            Db.Insert("[COMM].[COMM].[CONFIG_DRUG]", "CONFIG_NAME", "Plain", "CONFIG_VALUE", "only");
            Assert.Equal("prefixed", ConfigContent.GetConfigValue("Mode"));
            Assert.Equal("only", ConfigContent.GetConfigValue("Plain"));
            Assert.Equal("", ConfigContent.GetConfigValue("Missing"));
        }

        [Fact]
        public void ConfigMZSKAndMZYSZReadTheirOwnTables()
        {
            // Both tables get a row named "Card" with different XML, so each reader is shown to
            // read its own table.
            Db.Insert("[COMM].[COMM].[CONFIG_MZSK]", "CONFIG_NAME", "Card", "CONFIG_VALUE", "<root><a> sk </a><b>2</b></root>");
            Db.Insert("[COMM].[COMM].[CONFIG_MZYSZ]", "CONFIG_NAME", "Card", "CONFIG_VALUE", "<root><a> ysz </a></root>");
            // GetConfigValue counts the root's children (a and b make 2) and gives null for an
            // unknown name. GetConfigValueForValue trims the text (" sk " becomes "sk") and gives
            // "" for a missing child.
            Assert.Equal(2, ConfigMZSK.GetConfigValue("Card").Count);
            Assert.Null(ConfigMZSK.GetConfigValue("None"));
            Assert.Equal("sk", ConfigMZSK.GetConfigValueForValue("Card", "a"));
            Assert.Equal("", ConfigMZSK.GetConfigValueForValue("Card", "c"));
            // The raw dictionary keeps the spaces (" ysz "), while GetConfigValueForValue trims
            // them.
            Assert.Equal(" ysz ", ConfigMZYSZ.GetConfigValue("Card")["a"]);
            Assert.Equal("ysz", ConfigMZYSZ.GetConfigValueForValue("Card", "a"));
            Assert.Equal("", ConfigMZYSZ.GetConfigValueForValue("Card", "b"));
        }

        [Fact]
        public void ArsConfigAndDatabaseClock()
        {
            // A missing child and a missing config name both come back as "", not null.
            Db.Insert("[ARS].[dbo].[ARS_CONFIG]", "CONFIG_NAME", "Srv", "CONFIG_VALUE", "<root><Url>http://x/</Url></root>");
            Assert.Equal("http://x/", ConfigARSForHLHT.GetConfigValueForValue("Srv", "Url"));
            Assert.Equal("", ConfigARSForHLHT.GetConfigValueForValue("Srv", "Other"));
            Assert.Equal("", ConfigARSForHLHT.GetConfigValueForValue("NoSuch", "Url"));
            // Both clock reads only need to fall within a minute of the local time.
            Assert.InRange(ConfigARSForHLHT.GetDateTimeNow(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.InRange(DataBaseInfo.GetDataBaseNow(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void GetIdGivesConsecutiveValuesPerType()
        {
            // Trace: ID_A gives 1, then 2. GetCustomerCode continues the same counter and gives 3.
            // ID_B starts its own count at 1. GetIdByTypeForAppoint keeps a separate sequence for
            // ID_A, starting again at 1.
            GetIdBLL bll = new GetIdBLL(new Transfer(), new HISDataObj(DateTime.Now));
            Assert.Equal("1", bll.GetIdByType("ID_A"));
            Assert.Equal("2", bll.GetIdByType("ID_A"));
            Assert.Equal("3", bll.GetCustomerCode("ID_A"));
            Assert.Equal("1", bll.GetIdByType("ID_B"));
            Assert.Equal("1", bll.GetIdByTypeForAppoint("ID_A"));
            Assert.Equal("2", bll.GetIdByTypeForAppoint("ID_A"));
        }

        [Fact]
        public void SerialPoolHandsOutReservedBlocks()
        {
            // The POOL row is deleted so the pool is built from scratch.
            Db.Exec("DELETE FROM [COMM].[COMM].[SERIAL] WHERE SERIAL_TYPE='POOL'");
            GetIdBLL bll = new GetIdBLL(new Transfer(), new HISDataObj(DateTime.Now));
            Func<decimal> current = () => Convert.ToDecimal(
                Db.Query("SELECT CURRENT_VALUE FROM [COMM].[COMM].[SERIAL] WHERE SERIAL_TYPE='POOL'").Rows[0][0]);
            // Trace: a pool of 3 sets CURRENT_VALUE to 3. Serials 1 to 3 come from that block.
            // Asking for serial 4 reserves another 3, so CURRENT_VALUE becomes 6. Creating the
            // pool again with false throws. With true it is accepted: the next serial continues at
            // 5, and CURRENT_VALUE grows by the new size 2, to 8.
            bll.CreateGetSerialsPool("POOL", 3, false);
            Assert.Equal(3, current());
            for (int i = 1; i <= 4; i++)
            {
                Assert.Equal(i, bll.GetSerialBySerialsPool("POOL"));
            }
            Assert.Equal(6, current());
            Assert.Throws<Exception>(() => bll.CreateGetSerialsPool("POOL", 3, false));
            bll.CreateGetSerialsPool("POOL", 2, true);
            Assert.Equal(5, bll.GetSerialBySerialsPool("POOL"));
            Assert.Equal(8, current());
        }

        [Fact]
        public void JosnHandleDataTableForms()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID");
            dt.Columns.Add("NAME");
            dt.Rows.Add("1", "a");
            // A single row comes back as a bare object. Two or more rows come back as an array
            // (see the ["ID"] call below).
            Assert.Equal("{\"NAME\":\"a\"}", JosnHandleDataTable.GetJosnString(dt, new[] { "NAME" }));
            dt.Rows.Add("2", "b");
            // With an id column, rows are wrapped in {"rows":[…]}. A numeric-looking id is written
            // unquoted ("1" becomes 1), and the cells follow the order of the column list.
            Assert.Equal("{\"rows\":[{\"id\":1,\"cell\":[\"1\",\"a\"]},{\"id\":2,\"cell\":[\"2\",\"b\"]}]}",
                JosnHandleDataTable.GetJosnString(dt, "ID", new[] { "ID", "NAME" }));
            Assert.Equal("[{\"ID\":\"1\"},{\"ID\":\"2\"}]", JosnHandleDataTable.GetJosnString(dt, new[] { "ID" }));
            // Page count rounds up: 10 records at 3 per page give 4 pages, and 9 give 3.
            Assert.Equal(4, JosnHandleDataTable.GetTotalPage(10, 3));
            Assert.Equal(3, JosnHandleDataTable.GetTotalPage(9, 3));
            Assert.Equal("{\"rows\":[]}", JosnHandleDataTable.AspxLoad(10));
            dt.Clear();
            dt.Rows.Add("k\"1", "a\\b\"");
            // Quotes and backslashes are escaped both in cells and in the id. The non-numeric id
            // "k\"1" stays quoted.
            Assert.Equal("{\"rows\":[{\"id\":\"k\\\"1\",\"cell\":[\"a\\\\b\\\"\"]}]}", JosnHandleDataTable.GetJosnString(dt, "ID", new[] { "NAME" }));
            Assert.Equal("{\"NAME\":\"a\\\\b\\\"\"}", JosnHandleDataTable.GetJosnString(dt, new[] { "NAME" }));
        }

        [Fact]
        public void JsonHandleForms()
        {
            IList<Model.Role> roles = new List<Model.Role> { new Model.Role { RoleId = 7, RoleName = "r" } };
            // 5 records at 2 per page give a total of 3 pages. RoleId 7 is written as a bare
            // number.
            Assert.Equal("{\"page\":2,\"total\":3,\"records\":5,\"rows\":[{\"id\":7,\"cell\":[\"r\"]}]}",
                JsonHandle<Model.Role>.GetJosnString(5, 2, 2, roles, "RoleId", new[] { "RoleName" }));
            Assert.Equal("{\"RoleName\":\"r\"}", JsonHandle<Model.Role>.GetJsonString(roles, new[] { "RoleName" }));
            roles.Add(new Model.Role { RoleId = 8, RoleName = "s" });
            Assert.Equal("[{\"RoleId\":\"7\"},{\"RoleId\":\"8\"}]", JsonHandle<Model.Role>.GetJsonString(roles, new[] { "RoleId" }));
            Assert.Equal(2, JsonHandle<Model.Role>.GetTotalPage(4, 2));
            roles = new List<Model.Role> { new Model.Role { RoleName = "r\"\\" } };
            // A text id is quoted and escaped like the cell values.
            Assert.Equal("{\"page\":1,\"total\":1,\"records\":1,\"rows\":[{\"id\":\"r\\\"\\\\\",\"cell\":[\"r\\\"\\\\\"]}]}",
                JsonHandle<Model.Role>.GetJosnString(1, 1, 1, roles, "RoleName", new[] { "RoleName" }));
            Assert.Equal("{\"RoleName\":\"r\\\"\\\\\"}", JsonHandle<Model.Role>.GetJsonString(roles, new[] { "RoleName" }));
        }

        [Fact]
        public void JsonTreeNodes()
        {
            // An end node gets a trailing comma unless the last flag is true.
            Assert.Equal("{\"url\":\"u\",\"text\":\"n\"}", JsonTree.GetEndNode("u", "n", true));
            Assert.Equal("{\"url\":\"u\",\"text\":\"n\"},", JsonTree.GetEndNode("u", "n", false));
            Assert.Equal("{ \"text\": \"n \",\"isexpand\":\"True\", \"children\": [ ", JsonTree.GetParentNode(true, "n", true));
            Assert.Equal("]}", JsonTree.GetParentEndNode(true));
            Assert.Equal("]},", JsonTree.GetParentEndNode(false));
            Assert.Equal("{\"url\":\"u\\\\\",\"text\":\"\\\"n\\\"\"}", JsonTree.GetEndNode("u\\", "\"n\"", true));
            Assert.Equal("{ \"text\":  \"\\\"n \",\"isexpand\":\"False\", \"children\": [ ", JsonTree.GetParentNode(false, "\"n", false));
        }

        [Fact]
        public void PageParamString()
        {
            // Pairs are separated by '$' and name and value by '|'. Each pair becomes
            // "&name=value". A null input gives "".
            Assert.Equal("&a=1&b=2", DefaultPageUtil.getParamString("a|1$b|2$"));
            Assert.Equal("", DefaultPageUtil.getParamString(null));
        }
    }
}

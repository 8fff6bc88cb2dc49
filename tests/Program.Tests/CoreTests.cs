/*
 * Checks the common library one feature at a time: data tables packed to bytes and back, change
 * deltas, the binary packet format, error collections, string ciphers, full- and half-width text,
 * arithmetic expressions, config files and database connection strings. Each test builds its own
 * input in place and checks either a round trip or a derived value. Only the config test touches
 * the disk, through a throwaway file in the temp folder.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Xunit;

// The tests share process-wide state (PROGRAM_SQLITE_DIR, Mono's registry), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public class CoreTests
    {
        [Fact]
        public void TablePackedToBytesAndBack()
        {
            // The columns cover int, string and double, so all three types must come back with
            // their values.
            ExDataTable source = new ExDataTable("T_Item");
            source.Columns.Add("m_id", typeof(int));
            source.Columns.Add("m_name", typeof(string));
            source.Columns.Add("m_price", typeof(double));
            source.Rows.Add(1, "board", 12.5);
            source.Rows.Add(2, "门板", 0.25);

            ExDataTable target = new ExDataTable();
            // Assigning Vdata fills the empty target with the source's table name, columns and
            // rows, as the asserts below check; the non-ASCII name in the second row shows the
            // byte form keeps multi-byte text.
            target.Vdata = source.Vdata;

            Assert.Equal("T_Item", target.TableName);
            Assert.Equal(2, target.Rows.Count);
            Assert.Equal("门板", target.Rows[1]["m_name"]);
            Assert.Equal(12.5, Convert.ToDouble(target.Rows[0]["m_price"]));
        }

        [Fact]
        public void DeltaCarriesOnlyChangedRows()
        {
            ExDataTable source = new ExDataTable("T_Item");
            source.Columns.Add("m_id", typeof(int));
            source.Rows.Add(1);
            source.Rows.Add(2);
            // AcceptChanges marks both rows unchanged, so the edit of the second row from 2 to 3
            // is the only change pending when Delta is taken.
            source.AcceptChanges();
            source.Rows[1]["m_id"] = 3;

            ExDataTable target = new ExDataTable();
            // The copy gets just that one modified row, with value 3; the unchanged first row is
            // not carried.
            target.Vdata = source.Delta;

            Assert.Single(target.Rows);
            Assert.Equal(3, Convert.ToInt32(target.Rows[0]["m_id"]));
        }

        [Fact]
        public void TableWithDeletedRowPackedToBdp()
        {
            ExDataTable source = new ExDataTable("T_Item");
            source.Columns.Add("m_id", typeof(int));
            source.Columns.Add("m_name", typeof(string));
            source.Rows.Add(1, "board");
            source.Rows.Add(2, "door");
            source.AcceptChanges();
            // A row deleted after AcceptChanges stays in the table in the Deleted state rather
            // than being removed, so the packet still has to account for it.
            source.Rows[1].Delete();

            // The table is passed by ref.
            byte[] packet = new DataPackerFormater().NetPackToBDP(ref source);

            // Fixed offsets into the packet: the Int32 at byte 12 equals 2, the row count with the
            // deleted row included, and the Int64 at byte 4 equals the whole packet's length.
            Assert.Equal(2, BitConverter.ToInt32(packet, 12));
            Assert.Equal((long)packet.Length, BitConverter.ToInt64(packet, 4));
            // The deleted row's own text is still among the packet's UTF-8 bytes.
            Assert.Contains("door", System.Text.Encoding.UTF8.GetString(packet));
        }

        [Fact]
        public void ClientConnectWithoutServerEndPointFails()
        {
            quaveTia.Common.Net.CNetClient client = new quaveTia.Common.Net.CNetClient(null, "", "127.0.0.1", System.Net.Sockets.ProtocolType.Tcp, 8085, null);
            // Clearing the end point after construction leaves Connect with nothing to connect to,
            // which has to surface as ArgumentNullException.
            client.IpServerEP = null;

            Assert.Throws<ArgumentNullException>(() => client.Connect());
        }

        [Fact]
        public void ErrorsCollectedAndCarriedAsBytes()
        {
            ErrorManagerHelper manager = new ErrorManagerHelper();
            IErrorMsg errors = new CErrorMsg();
            Assert.True(errors.IsOK);

            // Recording one exception under a named error turns IsOK false and adds exactly one
            // entry.
            manager.SetDynamicErrorMsgEntity("Error_SysException", "Test.Source", "disk full", new Exception("disk full"), ref errors, false);

            Assert.False(errors.IsOK);
            Assert.Equal(1, errors.Count);
            // Serializing to bytes and back keeps the failed state and the error's name.
            CErrorMsg copy = CCommonOperation.DeserializeErrorObj(CCommonOperation.SerializeErrorObj(errors));
            Assert.False(copy.IsOK);
            Assert.Equal("Error_SysException", copy[0].ErrorName);
        }

        [Fact]
        public void DesStringRoundTripAndMd5()
        {
            DESEncryptHelper des = new DESEncryptHelper("12345678", "abcdefgh", EncodeMode.UTF8Code);
            // The cipher text must differ from the input and decrypt back to it with the same
            // helper, the Chinese characters included under the UTF-8 mode.
            string secret = des.EncryptString("password 密码");
            Assert.NotEqual("password 密码", secret);
            Assert.Equal("password 密码", des.DecryptString(secret));

            // The hash comes back as upper-case hexadecimal.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", des.Get_MD5_Method2("abc"));
        }

        [Fact]
        public void AesThroughWelneTixAndTmpEas()
        {
            WelneTix.myAES aes = new WelneTix.myAES();
            // Text sealed by one AES class opens with the other under the same key, so the two
            // classes share a format.
            byte[] sealedText = aes.bGetEncryptAES("key-1", "token text");
            Assert.Equal("token text", new TmpEAS.ClassEAS().bGetDncryptAES("key-1", sealedText));
            // Opening with a different key has to throw rather than return some text.
            Assert.ThrowsAny<Exception>(() => aes.bGetDncryptAES("key-2", sealedText));
        }

        [Fact]
        public void TextConvertedOrKeptWhereThePlatformCannot()
        {
            // SBC_case turns ASCII letters into their full-width forms and DBC_case turns them
            // back.
            Assert.Equal("ａｂ", CCommonOperation.mthCustomConvert("ab", enumConvertFlag.SBC_case));
            Assert.Equal("ab", CCommonOperation.mthCustomConvert("ａｂ", enumConvertFlag.DBC_case));
            // Whatever the conversion does on this platform, the two-character string keeps its
            // length.
            Assert.Equal(2, CCommonOperation.LanguageConvert("门板").Length);
        }

        [Fact]
        public void PriceUnitExpressions()
        {
            // Operator precedence: 2+3*4 is 2+12 = 14, while the parentheses give 5*4 = 20.
            Assert.Equal(14.0, CRpnExpression.GetValue("2+3*4"));
            Assert.Equal(20.0, CRpnExpression.GetValue("(2+3)*4"));
            // The money variant works in decimal, so 0.1+0.2 is exactly 0.3, which double
            // arithmetic would not give.
            Assert.Equal(0.3m, CRpnExpression.GetValueByMoney("0.1+0.2"));
            // Two operators in a row fail the syntax check.
            Assert.False(CRpnExpression.IsRight("2+*3"));
        }
        [Fact]
        public void PriceUnitExpressionOfOneNumber()
        {
            // A lone number with no operator evaluates to itself, in both the double and the
            // decimal form.
            Assert.Equal(5.0, CRpnExpression.GetValue("5"));
            Assert.Equal(12.5m, CRpnExpression.GetValueByMoney("12.5"));
        }
        [Fact]
        public void ConfigWrittenAndReadBack()
        {
            // A unique file in the temp folder, seeded with one appSettings key Version = 1.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            System.IO.File.WriteAllText(file, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"Version\" value=\"1\" /></appSettings></configuration>");
            try
            {
                // SaveConfig overwrites the existing key, 1 to 2, and adds the key that was
                // missing.
                ConfigurationManagerHelper.SaveConfig("Version", "2", file);
                ConfigurationManagerHelper.SaveConfig("IsCheckOnlineUser", "true", file);

                Assert.Equal("2", ConfigurationManagerHelper.GetAppSettingsValue(file, "Version"));
                Assert.True(CCommonOperation.ToBool(ConfigurationManagerHelper.GetAppSettingsValue(file, "IsCheckOnlineUser")));
                // An absent key reads back as the string -99, not null or empty.
                Assert.Equal("-99", ConfigurationManagerHelper.GetAppSettingsValue(file, "Missing"));
            }
            finally
            {
                // Deleted in finally so that a failed assert leaves no file behind.
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void DBInfoConnectionStringsByDbms()
        {
            CDBInfo access = new CDBInfo();
            access.DBMSID = EDatabaseName.MSACCESS;
            access.OleProvider = "Microsoft.Jet.OLEDB.4.0";
            access.FileName = "BaseData.mdb";
            // For an Access file the string holds only the provider, the file and Persist Security
            // Info.
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=BaseData.mdb;Persist Security Info=True", access.ConnectionString);

            CDBInfo sql = new CDBInfo();
            sql.DBMSID = EDatabaseName.SQL2000;
            sql.OleProvider = "SQLOLEDB";
            sql.HostName = "127.0.0.1";
            sql.DBName = "Sales";
            sql.UserName = "u";
            sql.PassWord = "p";
            // A MaxPoolSize of 0 leaves the pool setting out of the string altogether.
            sql.MaxPoolSize = 0;
            Assert.Contains("Initial Catalog=Sales;User ID=u;Password=p", sql.CreateConnectionString());
            Assert.DoesNotContain("MaxPoolSize", sql.CreateConnectionString());
            sql.MaxPoolSize = 5;
            // Any positive value is written as MaxPoolSize=5.
            Assert.Contains("MaxPoolSize=5", sql.CreateConnectionString());
        }

        [Fact]
        public void DBInfoKeepsPasswordWithEqualsSign()
        {
            // The password's own '=' must not cut the value short: it parses to a=b and is written
            // back whole.
            CDBInfo info = CDBInfo.CreateInstance("Provider=SQLOLEDB.1;Data Source=srv;Initial Catalog=Sales;User ID=u;Password=a=b");
            Assert.Equal("a=b", info.PassWord);
            Assert.Contains("Password=a=b", info.ConnectionString);
        }
    }
}

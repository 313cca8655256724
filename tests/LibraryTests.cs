/*
 * Checks library parts one at a time. A PublishedFileList survives BaggableSerializer's byte round
 * trip, and a BaggedObject copy and an XML-serialized StringObjectPair keep their contents.
 * Deserialize throws on bytes that are no serialized object, both settings stores keep and encode
 * each kind of value, and DiskLogger writes only the messages its level admits. Each test uses
 * fresh GUID-based keys or folder names, so values left by earlier runs cannot make an assertion
 * pass.
 */
using System;
using System.IO;
using System.Threading;
using Melvefen.Client.Settings;
using Melvefen.Logging;
using Melvefen.Published;
using Melvefen.Serialization;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for every test, and the class holds no fields, so the tests share
    /// nothing but the settings stores and the log folder location.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void PublishedFileListSurvivesSerialization()
        {
            // Two items with every field set except ExpiryDate, so the asserts below also show
            // what an unset field comes back as.
            PublishedFileList list = new PublishedFileList();
            foreach (string title in new[] { "holiday", "advert" })
            {
                PublishedFile pf = new PublishedFile();
                pf.UniqueID = Guid.NewGuid();
                pf.Title = title;
                pf.Taglist.AddRange(new[] { title, "tag two" });
                pf.ContentType = new LocalContentType("Pictures", 2, "image");
                pf.ContentRating = new LocalContentRating("Everyone", 1);
                pf.CreateDate = new DateTime(2008, 5, 1, 10, 30, 0);
                pf.Webreference = 4821;
                pf.PublishedtoWeb = true;
                list.PublishedFiles.Add(pf);
            }

            // Serialize turns the whole list into bytes and Deserialize hands back an object; the
            // cast succeeding shows the list's own type is rebuilt, not just its data.
            PublishedFileList back = (PublishedFileList)BaggableSerializer.Deserialize(BaggableSerializer.Serialize(list));

            Assert.Equal(2, back.PublishedFiles.Count);
            // Looked up by the original's UniqueID, so the GUID must come back unchanged for the
            // lookup to find the second item at all.
            PublishedFile second = back.GetPublishedFile(list.PublishedFiles[1].UniqueID);
            Assert.Equal("advert", second.Title);
            Assert.Equal(new[] { "advert", "tag two" }, second.Taglist);
            Assert.Equal("image", second.ContentType.Type);
            Assert.Equal(2, second.ContentType.ID);
            Assert.Equal("Everyone", second.ContentRating.Description);
            Assert.Equal(new DateTime(2008, 5, 1, 10, 30, 0), second.CreateDate);
            // ExpiryDate was never assigned on the originals, yet it reads back as
            // DateTime.MaxValue.
            Assert.Equal(DateTime.MaxValue, second.ExpiryDate);
            Assert.Equal(4821, second.Webreference);
            Assert.True(second.PublishedtoWeb);
        }

        [Fact]
        public void BaggedArrayAndNullValueComeBack()
        {
            // An array bagged in memory, without the XML round trip, keeps its elements.
            PublishedFile[] files = { new PublishedFile { Title = "one" }, new PublishedFile { Title = "two" } };
            // BaggedObject wraps the array wrapper and Object returns a copy; its BaggableArray
            // elements must be cast back to PublishedFile to read their titles.
            BaggableArrayWrapper copy = (BaggableArrayWrapper)new BaggedObject(new BaggableArrayWrapper(files)).Object;
            Assert.Equal(new[] { "one", "two" }, Array.ConvertAll(copy.BaggableArray, f => ((PublishedFile)f).Title));

            // A pair with a null value is written and read back as null.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(StringObjectPair));
            // The XML stays in memory as text, which the reader at the next step parses back.
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, new StringObjectPair("empty", null));
            StringObjectPair pair = (StringObjectPair)serializer.Deserialize(new StringReader(xml.ToString()));
            Assert.Equal("empty", pair.Name);
            Assert.Null(pair.Value);
        }

        [Fact]
        public void DeserializeRejectsBytesThatAreNoSerializedObject()
        {
            // Five arbitrary bytes must fail; ThrowsAny accepts an exception of any type.
            Assert.ThrowsAny<Exception>(() => BaggableSerializer.Deserialize(new byte[] { 1, 2, 3, 4, 5 }));
            // These bytes are genuine ZipCompressor output holding well-formed XML, so Deserialize
            // must reject them for their content, not only for a broken compression layer.
            byte[] notBagged = new ZipCompressor().Compress(System.Text.Encoding.UTF8.GetBytes("<a>plain</a>"));
            Assert.ThrowsAny<Exception>(() => BaggableSerializer.Deserialize(notBagged));
        }

        [Fact]
        public void SettingsStoreAndRetrieveEachKindOfValue()
        {
            // The same checks run on both stores through their SettingsObject base type, so each
            // Retrieve overload is chosen by the type of the default passed in.
            foreach (SettingsObject settings in new SettingsObject[] { new UsersettingsObject(), new AppSettingsObject() })
            {
                // A key new to this run, so no value stored by an earlier run can satisfy a
                // Retrieve.
                string key = "Tests" + Guid.NewGuid().ToString("N");
                settings.Store(key, "Name", "melvin");
                settings.Store(key, "Interval", 24);
                settings.Store(key, "AutoLogin", true);
                settings.StoreEncoded(key, "Password", "pa55 word");

                Assert.Equal("melvin", settings.Retrieve(key, "Name", ""));
                Assert.Equal(24, settings.Retrieve(key, "Interval", -1));
                Assert.True(settings.Retrieve(key, "AutoLogin", false));
                Assert.Equal("pa55 word", settings.RetrieveEncoded(key, "Password", ""));
                // Read back without decoding, the stored password differs from its text, so
                // StoreEncoded does not keep it as given.
                Assert.NotEqual("pa55 word", settings.Retrieve(key, "Password", ""));

                // Absent values return the caller's default for each kind: string, int, bool and
                // encoded string.
                Assert.Equal("none", settings.Retrieve(key, "Missing", "none"));
                Assert.Equal(-1, settings.Retrieve(key, "MissingNumber", -1));
                Assert.False(settings.Retrieve(key, "MissingFlag", false));
                Assert.Equal("", settings.RetrieveEncoded(key, "MissingSecret", ""));

                settings.DeleteValue(key, "Name");
                Assert.Equal("gone", settings.Retrieve(key, "Name", "gone"));
                // Deleting a value that is already gone must not throw; DeleteKey then removes the
                // rest, so Interval falls back to -1.
                settings.DeleteValue(key, "Name");
                settings.DeleteKey(key);
                Assert.Equal(-1, settings.Retrieve(key, "Interval", -1));
            }
        }

        [Fact]
        public void DiskLoggerWritesAdmittedMessagesToItsFile()
        {
            // A relative folder name; the path built after the loggers shows it is taken relative
            // to the folder of the DiskLogger assembly.
            string folder = "TestLogs" + Guid.NewGuid().ToString("N");
            string marker = "message " + Guid.NewGuid();
            using (DiskLogger logger = new DiskLogger())
            {
                logger.LogFileDirectory = folder;
                // At level Message, Log.Message is written and Log.Debug is not, as the asserts at
                // the end check.
                logger.LogLevel = Log.LogMessageType.Message;
                logger.LoggingTimeInterval = TimeSpan.FromMilliseconds(100);
                // Log is static, so messages sent through it reach the running logger without a
                // reference to it; Stop must leave the admitted message on disk.
                logger.Start();
                Log.Message(marker);
                Log.Debug("not admitted " + marker);
                logger.Stop();
            }
            // With no level in the configuration, the default level writes errors.
            using (DiskLogger logger = new DiskLogger())
            {
                logger.LogFileDirectory = folder;
                Log.Error("default " + marker);
                // This logger is never started, so WriteLogToDisk on the calling thread writes the
                // pending batch before it returns.
                logger.WriteLogToDisk();
            }
            string directory = Path.Combine(Path.GetDirectoryName(typeof(DiskLogger).Assembly.Location), folder);
            // Every file in the folder is read and joined, so the asserts hold however the logger
            // spreads its batches over files.
            string text = string.Join("", Array.ConvertAll(Directory.GetFiles(directory), File.ReadAllText));
            // Each entry is a Log element whose mt attribute names the level and whose text is the
            // message.
            Assert.Contains("mt=\"Message\">" + marker + "</Log>", text);
            Assert.Contains("mt=\"Error\">default " + marker + "</Log>", text);
            Assert.DoesNotContain("not admitted", text);

            // A log folder that cannot be made (a file is in its way) gives up the batch instead of hanging.
            File.WriteAllText(Path.Combine(directory, "file"), "");
            using (DiskLogger logger = new DiskLogger())
            {
                // The path runs through the plain file just written, so the folder cannot be
                // created.
                logger.LogFileDirectory = folder + "/file/logs";
                Log.Error("unwritable " + marker);
                // A background thread, so a hang fails the 10-second Join instead of blocking the
                // run, and the thread does not keep the process alive afterwards.
                Thread writer = new Thread(logger.WriteLogToDisk) { IsBackground = true };
                writer.Start();
                Assert.True(writer.Join(10000), "the disk logger hangs");
            }
        }
    }
}

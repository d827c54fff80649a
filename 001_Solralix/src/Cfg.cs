/*
 * Keeps an INI-style settings file in memory as named groups of key/value pairs plus comment
 * lines, and reads and writes that file. Cfg maps group names, compared ignoring case, to Group
 * objects. Lookups through GetGroup or either indexer create a missing group as a side effect. The
 * file name is Path plus "." plus Extension, where Path defaults to the running executable or
 * assembly path with its last four characters removed. Setters that change content raise Modified,
 * and Load clears it after a full read; the parameterless Save and Backup act only while it is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

namespace Solralix {
    class Group : IComparable<Group>
    {
        string m_stName = "";
        List<string> m_Comments = new List<string>();
        /// <summary>
        /// Keys compare ignoring case under the current culture, so "Port" and "port" name one
        /// entry.
        /// </summary>
        Dictionary<string, string> m_KeyValues = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

        public Dictionary<string, string> Pairs {
            get { return m_KeyValues; }
        }
        public string Name {
            get { return m_stName; }
            set { m_stName = value.Trim(); }
        }
        public List<string> Comments {
            get { return m_Comments; }
        }
        /// <summary>
        /// Both accessors trim the key. The getter returns "" for a blank or missing key instead of
        /// throwing, so a missing key reads the same as an empty value. The setter adds the key or
        /// overwrites it.
        /// </summary>
        public string this[string stKey] {
              set {
				  string stkey = stKey.Trim();
                  if (m_KeyValues.ContainsKey(stkey)) {
                      m_KeyValues[stkey] = value;
                  }
                  else {
                      m_KeyValues.Add(stkey, value);
                  }
              }
              get {
				  string stkey = stKey.Trim();
				  if (stkey == "") return "";
                  if (m_KeyValues.ContainsKey(stkey))
                      return m_KeyValues[stkey];
                  else return "";
              }
          }
        /// <summary>
        /// Orders groups by name with culture-sensitive string comparison.
        /// </summary>
        public int CompareTo(Group g){
            return Name.CompareTo(g.Name);
        }
    }

    class Cfg
    {
        Dictionary<string, Group> m_Groups = new Dictionary<string, Group>(StringComparer.CurrentCultureIgnoreCase);
        string m_stPath = "";
        /// <summary>
        /// Copied from the static default when each instance is created, so later changes to
        /// DefaultExtention do not reach existing instances.
        /// </summary>
        string m_stExtension = g_stDefaultExtention;
        string m_stExecPath = "";
        static string g_stDefaultExtention = "cnf";
        Encoding m_encoding = Encoding.Default;
        bool m_fModified = false;
        public static string DefaultExtention {
            get { return g_stDefaultExtention; }
            // A leading dot is dropped, so ".ini" and "ini" store the same extension, because
            // callers join Path and the extension with their own dot.
            set {
                string st = value;
                if (st.StartsWith(".")) st = st.Substring(1);
                g_stDefaultExtention = st;
            }
        }

        /// <summary>
        /// Removes the last four characters of the executable path: C:\App\tool.exe becomes
        /// C:\App\tool, so the default settings file is C:\App\tool.cnf.
        /// </summary>
        public Cfg() {
            m_stExecPath = Application.ExecutablePath;
            m_stPath = m_stExecPath.Substring(0, m_stExecPath.Length - 4);
        }
        /// <summary>
        /// With fDll set, the path comes from the assembly holding this code instead of the host
        /// executable, so a library keeps its own file beside its DLL.
        /// </summary>
        public Cfg(bool fDll) {
            if (fDll) m_stExecPath = Assembly.GetExecutingAssembly().Location;
            else m_stExecPath = Application.ExecutablePath;
            m_stPath = m_stExecPath.Substring(0, m_stExecPath.Length - 4);
        }
        public void Clear() { m_Groups.Clear(); m_fModified = true; }
        public Encoding Encoding {
            get { return m_encoding; }
            set {
                if (m_encoding == value) return;
                m_encoding = value; m_fModified = true;
            }
        }
        public string Extension {
            get { return m_stExtension; }
            set {
                string st = value;
                if (st.StartsWith(".")) st = st.Substring(1);
                if (m_stExtension == st) return;
                m_fModified = true;
                m_stExtension = st;
            }
        }
        public bool Modified {
            get { return m_fModified; }
            set { m_fModified = value; }
        }

        public string GetExecutablePath() {
            return m_stExecPath;
        }
        public void Finish() {
            Save();
        }
        /// <summary>
        /// A missing name makes the dictionary throw KeyNotFoundException. The catch then creates,
        /// registers and returns a new group under the trimmed name, so even a read adds a group.
        /// </summary>
        public Group GetGroup(string stGroupName) {
            try {
                return m_Groups[stGroupName.Trim()];
            } catch {
                Group g = new Group();
                g.Name = stGroupName.Trim();
                m_Groups.Add(g.Name, g);
                return g;
            }
        }
        public string this[string stGroupName, string stKey] {
            // The current value is compared first, so storing an equal value leaves Modified
            // alone. A missing key reads as "", so storing "" for a missing key adds nothing.
            set {
                string stg = stGroupName.Trim();
                Group g = GetGroup(stg);
                if (g[stKey] != value) {
                    g[stKey] = value;
                    Modified = true;
                }
            }

            // Even a read adds an empty group when the name is unknown, and Save would then write
            // that group out as a bare [Name] header.
            get {
                Group g = GetGroup(stGroupName);
                if (g == null) return "";
                return g[stKey];
            }
        }
        /// <summary>
        /// Accepts "Group.Key"; a key without a dot is looked up in the unnamed group "". For
        /// example, "Window.Width" reads key Width of group Window.
        /// </summary>
        public string this[string stKey] {
            set {
                string stGroup = "";
                string stKey1 = stKey;
                if (stKey.Contains(".")) {
                    string[] sts = stKey.Split('.');
                    stGroup = sts[0];
                    stKey1 = sts[1];
                }
                if (this[stGroup, stKey1] != value) {
                    this[stGroup, stKey1] = value;
                    Modified = true;
                }
            }
            get {
                string stGroup = "";
                string stKey1 = stKey;
                if (stKey.Contains(".")) {
                    string[] sts = stKey.Split('.');
                    stGroup = sts[0];
                    stKey1 = sts[1];
                }
                return this[stGroup, stKey1];
            }
        }
        public string Path {
            get { return m_stPath; }
            set {
                string st = value.Trim();
                if (m_stPath == st) return;
                Modified = true;
                m_stPath = st;
                // A path ending in .dll or .exe loses that suffix, so assigning a program path
                // yields the matching settings file base.
                if (m_stPath.EndsWith(".dll", StringComparison.CurrentCultureIgnoreCase) || m_stPath.EndsWith(".exe", StringComparison.CurrentCultureIgnoreCase))
                    m_stPath = m_stPath.Substring(0, m_stPath.Length - 4);
            }
        }
        public bool Load() {
            return Load(m_stPath + "." + m_stExtension);
        }
        /// <summary>
        /// If the file cannot be opened, the exception happens before m_Groups.Clear. The groups
        /// already in memory then stay as they were, and false is returned.
        /// </summary>
        public bool Load(string stPath) {
            bool fRead = true;
            StreamReader sr = null;
            try {
                sr = new StreamReader(stPath, m_encoding);
                m_Groups.Clear();
                Group g = new Group();
                // Lines before the first [header] belong to this unnamed group.
                m_Groups.Add("", g);
                while (!sr.EndOfStream) {
                    string st = sr.ReadLine().Trim();
                    if (st == "") continue;
                    // A comment line attaches to whichever group is current at that point, and
                    // Save writes it back after that group's header.
                    if (st.StartsWith(";")) {
                        g.Comments.Add(st);
                        continue;
                    }
                    if (st.StartsWith("[") && st.EndsWith("]")) {
                        string stGroup = st.Substring(1, st.Length - 2).Trim();
                        // GetGroup reuses a group already read, so a header appearing twice merges
                        // both sections.
                        g = GetGroup(stGroup);
                    }
                    else {
                        // Splits at the first '=' only: " a = b=c " gives key "a" and value "b=c".
                        // Lines without '=' are skipped, as are pairs whose trimmed key or value
                        // is empty.
                        string[] items = st.Split("=".ToCharArray(), 2);
                        if (items.Length == 2) {
                            items[0] = items[0].Trim();
                            items[1] = items[1].Trim();
                            if (items[0] != "" && items[1] != "")
                                g[items[0]] = items[1];
                        }
                    }
                }
                Modified = false;
            } catch {
                fRead = false;
            } finally {
                if (sr != null) sr.Close();
            }
            return fRead;
        }
        /// <summary>
        /// Copies the current file to the same name with .sav appended, overwriting any older copy.
        /// Nothing is copied while there are no unsaved changes.
        /// </summary>
        public bool Backup() {
            if (!Modified) return false;
            return Backup(m_stPath + "." + m_stExtension, m_stPath + "." + m_stExtension + ".sav");
        }
        public bool Backup(string stTarget) {
            return Backup(m_stPath + "." + m_stExtension, stTarget);
        }

        /// <summary>
        /// A failure is reported in a message box and returned as false.
        /// </summary>
        public bool Backup(string stPath, string stTarget) {
            bool fRead = true;
            try {
                System.IO.File.Copy(stPath, stTarget, true);
            } catch (Exception e) {
                MessageBox.Show(e.Message, "Backup ERROR:" + stPath + "=>" + stTarget);
                fRead = false;
            }
            return fRead;
        }

        /// <summary>
        /// Returns true without writing when nothing has changed.
        /// </summary>
        public bool Save() {
            if (!Modified) return true;
            return Save(m_stPath + "." + m_stExtension);
        }
          
        public bool Save(string stPath) {
            bool fWrite = true;
            StreamWriter sw = null;
            try {
                sw = new StreamWriter(stPath, false, m_encoding);
                // GetGroup creates the unnamed group when it is missing, as after Clear or on a
                // first run with no settings file.
                Group g = GetGroup("");
                foreach (string st in g.Comments) {
                    sw.WriteLine(st);
                }
                foreach (string stKey in g.Pairs.Keys) {
                    // Pairs are written with a leading space; Load trims each line, so the file
                    // reads back the same.
                    sw.WriteLine(" " + stKey + "=" + g.Pairs[stKey]);
                }
                foreach (string stGroup in m_Groups.Keys) {
                    if (stGroup == "") continue;
                    g = m_Groups[stGroup];
                    // The embedded "\n" plus WriteLine leaves a blank line before each group
                    // header.
                    sw.WriteLine("\n[" + g.Name + "]");
                    foreach (string st in g.Comments) {
                        sw.WriteLine(st);
                    }
                    foreach (string stKey in g.Pairs.Keys) {
                        sw.WriteLine(" " + stKey + "=" + g.Pairs[stKey]);
                    }
                }
                Modified = false;
            } catch (Exception e) {
                MessageBox.Show(e.Message, "Save ERROR:" + stPath);
                fWrite = false;
            } finally {
                if (sw != null) sw.Close();
            }
            return fWrite;
        }
    }
}

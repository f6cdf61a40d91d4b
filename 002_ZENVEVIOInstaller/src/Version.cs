/*
 * Holds one selectable version entry: a name that defaults to "-", a password string, a path and a
 * disabled flag. Every assignment to Selected raises SelectedChanged, even when the value does not
 * change.
 */
using System;
using System.IO;

namespace ZENVEVIO_Installer
{
    class Version
    {
        public delegate void OnSelectedChange(Version sender);

        public string Name { get { return _version; } set { _version = value; } }
        public string VersionPW { get { return _versionPW; } set { _versionPW = value; } }

        private string _versionPW;
        private string _version = "-";
        private bool _selected = false;        
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;

                // The null check avoids an exception when no handler is attached.
                if (SelectedChanged != null)
                    SelectedChanged(this);
            }
        }

        public event Version.OnSelectedChange SelectedChanged;

        public override string ToString()
        {
            // Returns the name, or "-" until one is set.
            return this.Name;
        }

        private string _path;
        public string Path { get { return _path; } set { _path = value; } }

        private bool _disabled = false;
        public bool Disabled { get { return _disabled; } set { _disabled = value; } }
    }
}

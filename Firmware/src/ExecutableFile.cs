/*
 * Abstract base describing a file by its path, the extension found in that path, an extension
 * subclasses expect, and a Type that subclasses set. Every constructor assigns through the path
 * setter, so extension_actual always follows the current path. Equality compares all four values,
 * hashing uses only the path, and Clone gives a shallow memberwise copy.
 */
using System;
using System.IO;

namespace Firmware {
    public abstract class ExecutableFile : ICloneable {

        #region var
        protected Type _format = null;
        #endregion

        #region property
        public abstract bool IsWellFormatted();

        public Type     format              { get { return _format; } }     //! тип файла, то есть является ли файл отчетом или прошивкой
        public string   extension_expected  { get { return _extension_expected; } }     //! валидное расширение, по умолчанию см. конкретную реализацию
        public string   extension_actual    { get; private set; }     //! фактическое расширение файла

        private string _file_path = String.Empty;
        protected string _extension_expected = String.Empty;
        public string   path                { get { return _file_path;  }  
            // Recomputes extension_actual on each assignment; for example "fw/board.hex" yields
            // ".hex", and a path without a dot yields an empty string.
            protected set {
                this._file_path = value;
                this.SetExtensionFromPath(); } }       //! путь к файлу
        #endregion

        #region ctor
        protected ExecutableFile() {
            this.path = String.Empty;
        }
        protected ExecutableFile(string file_path) {
            this.path = file_path;
        }
        protected ExecutableFile(ExecutableFile file) {
            // Goes through the setter, so the copy's extension_actual is derived again from the
            // path rather than copied.
            this.path = file._file_path;
            this._format = file.format;
            this._extension_expected = file.extension_expected;
        }
        #endregion

        #region compare
        public static bool operator==(ExecutableFile f1, ExecutableFile f2) {
            // ReferenceEquals is needed here because using == on these operands would call this
            // operator again and recurse.
            if (object.ReferenceEquals(f1, null) && (object.ReferenceEquals(f2, null))) return true;
            else if (object.ReferenceEquals(f1, null) || (object.ReferenceEquals(f2, null))) return false;

            return (f1.extension_actual == f2.extension_actual) &&
                (f1.extension_expected == f2.extension_expected) &&
                (f1.format == f2.format) &&
                (f1.path == f2.path);
        }
        public static bool operator!=(ExecutableFile f1, ExecutableFile f2) {
            return !(f1==f2);
        }
        public override bool Equals(object obj) {
            return this == (obj as ExecutableFile);
        }
        public override int GetHashCode() {
            // Hashing only the path stays consistent with equality, since equal objects always
            // have equal paths.
            return path.GetHashCode();
        }
        #endregion
        //! копирует значения всех полей (даже приватных полей базового класса) во вновь создающийся объект
        public object Clone() {
            return this.MemberwiseClone();
        }

        #region interface
        private void SetExtensionFromPath() {
            this.extension_actual = Path.GetExtension(this._file_path);
        }
        #endregion
    }
}

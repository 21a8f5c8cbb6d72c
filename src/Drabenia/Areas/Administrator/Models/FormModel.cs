/*
 * Settings that FormCard reads to render an edit form for Instance. The constructor creates every
 * collection, so FormCard can call Contains and Count on them directly, while the string settings
 * stay null until set.
 */
using System.Collections.Generic;

namespace Drabenia.Areas.Administrator.Models
{
    public class FormModel
    {
        public FormModel()
        {
            Excludes = new List<string>();
            HiddenFields = new List<string>();
            RequiredFields = new List<string>();
            Fields = new List<List<string>>();
            FieldData = new Dictionary<string, List<object>>();
            Buttons = new List<ButtonModel>();
            UploadFields = new List<string>();
            EditorFields = new List<string>();
        }

        public string CardJSId { get; set; }
        public string CardCSSClass { get; set; }
        public string DataId { get; set; }
        public string Title { get; set; }
        public string HeaderCssClass { get; set; }
        public object Instance { get; set; }
        /// <summary>
        /// Each inner list is one form row of property names; it is ignored while Excludes has any
        /// entries.
        /// </summary>
        public List<List<string>> Fields { get; set; }
        public List<string> Excludes { get; set; }
        public List<string> HiddenFields { get; set; }
        public List<string> RequiredFields { get; set; }
        /// <summary>
        /// Maps a property name to the objects offered by a select that replaces that property's
        /// normal control.
        /// </summary>
        public Dictionary<string, List<object>> FieldData { get; set; }
        public List<ButtonModel> Buttons { get; set; }
        public List<string> UploadFields { get; set; }
        public List<string> EditorFields { get; set; }

        public string AcceptedFileExtensions { get; set; }
    }
}

/*
 * Renders an admin edit form for an object as HTML by reflecting over its public properties.
 * GetForm is the entry point: it may reload Instance from storage by its primary key, then
 * FormCardElement wraps a header, FormCardBody and FormCardFooter in a card that starts hidden.
 * FormCardBody decides which properties appear and how many share a row, GetFieldElement picks a
 * control for each property from its type, attributes and the FormModel lists, and the
 * FormRowElement overloads wrap that control with a label in a grid column. Related objects are
 * found through PrimaryKeyAttribute, ForeignKeyAttribute, a UniqueKey method, or static Get and
 * GetbyId methods on base types.
 */
using Drabenia.Areas.Administrator.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Reflection;

using DrabeniaORM.Attributes;
using System.Linq;


namespace Drabenia.Areas.Administrator.HtmlModels
{
    public static class FormCard
    {
        public static string FormLabel(string FieldName, string PrettyLabel, bool IsHidden)
        {
            // Hidden fields get no label at all, while their control is still emitted and carries
            // the hidden attribute instead.
            if (IsHidden)
            {
                return "";
            }
            return $"<label class='form-label' for='{FieldName}'>{PrettyLabel}</label>";
        }

        public static string PrettyLabel(string FieldName)
        {
            string prettyLabel = FieldName;

            // Walks from the end down to index 1, so each inserted space lands after the positions
            // still to be checked and their indices stay valid; index 0 is skipped, so no leading
            // space appears. Example: FirstName reaches i = 5 at 'N' and becomes First Name, and
            // IsActiveUser becomes Is Active User.
            for (int i = FieldName.Length - 1; i > 0; i--)
            {
                if (char.IsUpper(FieldName, i))
                {
                    prettyLabel = prettyLabel.Substring(0, i) + " " + prettyLabel.Substring(i, prettyLabel.Length - i);
                }
            }

            return prettyLabel;
        }

        public static string FormInput(string FieldName, string PrettyLabel, string FieldType, string FieldValue, bool IsHidden, bool IsRequired)
        {
            string RequiredField = "";
            // Required wins over hidden: a required field never gets the hidden attribute, and
            // only a field that is hidden and not required is hidden.
            if (IsRequired)
            {
                RequiredField = "required=''";
            }
            else
            {
                RequiredField = IsHidden ? "hidden=''" : "";
            }
            // Only the value is HTML-encoded; the type, name and placeholder are inserted as
            // given.
            return $"<input type='{FieldType}' class='form-control' name='{FieldName}' placeholder='{PrettyLabel}' value='{WebUtility.HtmlEncode(FieldValue)}' {RequiredField}/>";
        }

        public static string FormSelect(string FieldName, string SelectedValue, IList objectList, bool IsHidden, bool IsRequired)
        {
            // The first option has an empty value, so when the select is required the browser will
            // not submit it while Choose One is still selected.
            string OptionsElements = "<option value=''>Choose One</option>";
            string RequiredField = "";
            if (IsRequired)
            {
                RequiredField = "required=''";
            }
            else
            {
                RequiredField = IsHidden ? "hidden=''" : "";
            }
            foreach (var item in objectList)
            {
                // Each option's value is the first public property marked with
                // PrimaryKeyAttribute, and its text is the item's ToString result; both are
                // encoded.
                var keyProp = item.GetType().GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(PrimaryKeyAttribute))).FirstOrDefault();
                var itemKey = item.GetType().GetProperty(keyProp.Name).GetValue(item);
                // Matching is by string comparison, so SelectedValue must be in the key's ToString
                // form; GetFieldElement passes an empty string when nothing is selected.
                if (itemKey.ToString() == SelectedValue.ToString())
                {
                    OptionsElements += $"<option value='{WebUtility.HtmlEncode(itemKey.ToString())}' selected>{WebUtility.HtmlEncode(item.ToString())}</option>";
                }
                else
                {
                    OptionsElements += $"<option value='{WebUtility.HtmlEncode(itemKey.ToString())}'>{WebUtility.HtmlEncode(item.ToString())}</option>";
                }
            }
            return $"<select class='form-control select2-show-search form-select' data-placeholder='Choose one' name='{FieldName}' {RequiredField}>{OptionsElements}</select>";
        }

        public static string FormSelectUniqueKey(string FieldName, string SelectedValue, IList objectList, bool IsHidden, bool IsRequired)
        {
            string OptionsElements = "<option value=''>Choose One</option>";
            string RequiredField = "";
            if (IsRequired)
            {
                RequiredField = "required=''";
            }
            else
            {
                RequiredField = IsHidden ? "hidden=''" : "";
            }
            foreach (var item in objectList)
            {
                // Here the option key comes from invoking a public parameterless method named
                // UniqueKey on each item, not from a primary key property.
                var itemKey = item.GetType().GetMethod("UniqueKey").Invoke(item, null);

                if (itemKey.ToString() == SelectedValue.ToString())
                {
                    OptionsElements += $"<option value='{WebUtility.HtmlEncode(itemKey.ToString())}' selected>{WebUtility.HtmlEncode(item.ToString())}</option>";
                }
                else
                {
                    OptionsElements += $"<option value='{WebUtility.HtmlEncode(itemKey.ToString())}'>{WebUtility.HtmlEncode(item.ToString())}</option>";
                }
            }
            return $"<select class='form-control select2-show-search form-select' data-placeholder='Choose one' name='{FieldName}' {RequiredField}>{OptionsElements}</select>";
        }

        public static string FormCheckBox(string FieldName, string FieldValue, bool IsHidden, bool IsRequired)
        {
            string RequiredField = "";
            if (IsRequired)
            {
                RequiredField = "required=''";
            }
            else
            {
                RequiredField = IsHidden ? "hidden=''" : "";
            }
            // Only the exact text True, which is what bool.ToString produces, checks the box; the
            // empty value passed for a null bool leaves it unchecked.
            if (FieldValue == "True")
            {
                RequiredField += "checked";
            }
            var inputElement = $"<input type='checkbox' class='custom-control-input' name='{FieldName}' value='{WebUtility.HtmlEncode(FieldValue)}' {RequiredField}>";
            return $"<label class='custom-control custom-checkbox-md'>{inputElement} <span class='custom-control-label'></span></label>";
        }

        public static string FormUpload(string FieldName, string DataId, string Accept, bool Multiple, bool IsHidden, bool IsRequired)
        {
            string RequiredField = "";
            if (IsRequired)
            {
                RequiredField = "required=''";
            }
            else
            {
                RequiredField = IsHidden ? "hidden=''" : "";
            }


            if (!string.IsNullOrEmpty(Accept))
            {
                // Accept and multiple are appended to the same attribute string after any required
                // or hidden attribute.
                RequiredField += $" accept='{Accept}'";
            }
            if (Multiple)
            {
                RequiredField += " multiple";
            }
            var inputElement = $"<input id='upload-{DataId}' type='file' name='{FieldName}' {RequiredField}>";
            return $"<div class='form-group mb-0'>{inputElement}</div>";
        }

        public static string FormEditor(string FieldName, string FieldValue, bool IsHidden, bool IsRequired, string DataId)
        {
            // The value is encoded as textarea content, and the hidden attribute here depends on
            // IsHidden alone.
            return $"<textarea class='content' name='{FieldName}' {(IsHidden ? "hidden=''" : "")}>{WebUtility.HtmlEncode(FieldValue)}</textarea>";
        }

        public static string FormGroup(string Elements)
        {
            return $"<div class='form-group'>{Elements}</div>";
        }

        /// <summary>
        /// FieldType chooses the control: checkbox and editor have their own builders, and any
        /// other value becomes the type attribute of a plain input, such as text or number.
        /// </summary>
        public static string FormRowElement(string FieldName, string FieldType, string FieldValue, int Grid, bool IsHidden, bool IsRequired, string DataId)
        {

            string element = "";

            var prettyLabel = PrettyLabel(FieldName);

            var formLabel = FormLabel(FieldName, prettyLabel, IsHidden);

            if (FieldType == "checkbox")
            {
                var formInput = FormCheckBox(FieldName, FieldValue, IsHidden, IsRequired);
                element = FormGroup(formLabel + " " + formInput);
            }
            else if (FieldType == "editor")
            {
                var formEditor = FormEditor(FieldName, FieldValue, IsHidden, IsRequired, DataId);
                element = FormGroup(formLabel + " " + formEditor);
            }
            else
            {
                var formInput = FormInput(FieldName, prettyLabel, FieldType, FieldValue, IsHidden, IsRequired);
                element = FormGroup(formLabel + " " + formInput);
            }

            // Grid is the column span at large widths; at medium width and below, the column spans
            // all 12 units.
            return $"<div class='col-lg-{Grid} col-md-12'>{element}</div>";
        }

        /// <summary>
        /// Select overload keyed by each option's primary key property; GetFieldElement uses it for
        /// properties with ForeignKeyAttribute.
        /// </summary>
        public static string FormRowElement(string FieldName, string SelectedValue, IList ObjectList, int Grid, bool IsHidden, bool IsRequired)
        {
            var prettyLabel = PrettyLabel(FieldName);

            var formLabel = FormLabel(FieldName, prettyLabel, IsHidden);

            var formSelect = FormSelect(FieldName, SelectedValue, ObjectList, IsHidden, IsRequired);

            var element = FormGroup(formLabel + " " + formSelect);

            return $"<div class='col-lg-{Grid} col-md-12'>{element}</div>";
        }

        /// <summary>
        /// Upload overload: it emits only the file input inside a form group, with no label.
        /// </summary>
        public static string FormRowElement(string FieldName, string FieldValue, string DataId, string Accept, bool Multiple, int Grid, bool IsHidden, bool IsRequired)
        {

            var formInput = FormUpload(FieldName, DataId, Accept, Multiple, IsHidden, IsRequired);
            var element = FormGroup(formInput);

            return $"<div class='col-lg-{Grid} col-md-12'>{element}</div>";
        }

        /// <summary>
        /// Same layout as the primary key select, but each option's key comes from the item's
        /// UniqueKey method.
        /// </summary>
        public static string FormRowElementUniqueKey(string FieldName, string SelectedValue, IList ObjectList, int Grid, bool IsHidden, bool IsRequired)
        {
            var prettyLabel = PrettyLabel(FieldName);

            var formLabel = FormLabel(FieldName, prettyLabel, IsHidden);

            var formSelect = FormSelectUniqueKey(FieldName, SelectedValue, ObjectList, IsHidden, IsRequired);

            var element = FormGroup(formLabel + " " + formSelect);

            return $"<div class='col-lg-{Grid} col-md-12'>{element}</div>";
        }


        /// <summary>
        /// Returns one grid column for prop. An entry in FieldData always wins and turns the
        /// property into a select over the supplied objects. Otherwise foreign-key properties
        /// become selects over objects loaded from databaseName, then bool, int, UploadFields,
        /// EditorFields and finally plain text are tested in that order, so a bool or int listed in
        /// UploadFields still renders as a checkbox or a number input.
        /// </summary>
        public static string GetFieldElement(PropertyInfo prop, int colCount, FormModel Model, string databaseName)
        {
            string FormFieldElements = "";

            var ishidden = false; var isrequired = false;

            if (Model.HiddenFields.Contains(prop.Name))
            {
                ishidden = true;
            }

            // Spreads the 12 grid units over the row: 1 column gives 12, 3 give 4, 5 and 6 give 2.
            // From 7 columns on the width is 1, which also covers 13 or more, where the division
            // alone would give 0. FormCardBody never passes 0, because an empty row has no fields
            // to render.
            int width = 12 / colCount;

            width = colCount > 6 ? 1 : colCount >= 5 ? 2 : width;

            if (Model.FieldData.TryGetValue(prop.Name, out List<object> collection))
            {
                var foreignKeyAttribute = (ForeignKeyAttribute)Attribute.GetCustomAttribute(prop, typeof(ForeignKeyAttribute));
                // Without ForeignKeyAttribute the property holds the key value itself, so its
                // string form is matched against each item's UniqueKey result.
                if (foreignKeyAttribute == null)
                {
                    var propertyValue = prop.GetValue(Model.Instance);
                    if (propertyValue == null)
                    {
                        FormFieldElements += FormRowElementUniqueKey(prop.Name, "", collection, width, ishidden, isrequired);
                    }
                    else
                    {
                        FormFieldElements += FormRowElementUniqueKey(prop.Name, propertyValue.ToString(), collection, width, ishidden, isrequired);
                    }
                }
                else
                {
                    // With ForeignKeyAttribute the property holds the related object, and the
                    // value of that object's primary key property is matched against the options.
                    var propertyValue = prop.GetValue(Model.Instance);
                    if (propertyValue != null)
                    {
                        var keyProp = prop.PropertyType.GetProperties().Where(pInfo => Attribute.IsDefined(pInfo, typeof(PrimaryKeyAttribute))).FirstOrDefault();
                        var itemKey = propertyValue.GetType().GetProperty(keyProp.Name).GetValue(propertyValue);

                        FormFieldElements += FormRowElement(prop.Name, itemKey.ToString(), collection, width, ishidden, isrequired);
                    }
                    else
                    {
                        FormFieldElements += FormRowElement(prop.Name, "", collection, width, ishidden, isrequired);
                    }
                }
            }
            else
            {
                var foreignKeyAttribute = (ForeignKeyAttribute)Attribute.GetCustomAttribute(prop, typeof(ForeignKeyAttribute));
                if (foreignKeyAttribute == null)
                {
                    if (prop.PropertyType == typeof(bool) || prop.PropertyType == typeof(bool?))
                    {
                        if (prop.GetValue(Model.Instance) == null)
                        {
                            FormFieldElements = FormRowElement(prop.Name, "checkbox", "", width, ishidden, isrequired, Model.DataId);
                        }
                        else
                        {
                            FormFieldElements = FormRowElement(prop.Name, "checkbox", prop.GetValue(Model.Instance).ToString(), width, ishidden, isrequired, Model.DataId);
                        }
                    }
                    else if (prop.PropertyType == typeof(int) || prop.PropertyType == typeof(int?))
                    {
                        if (prop.GetValue(Model.Instance) == null)
                        {
                            // A null int? is shown as 0 rather than as an empty box.
                            FormFieldElements = FormRowElement(prop.Name, "number", "0", width, ishidden, isrequired, Model.DataId);
                        }
                        else
                        {
                            FormFieldElements = FormRowElement(prop.Name, "number", prop.GetValue(Model.Instance).ToString(), width, ishidden, isrequired, Model.DataId);
                        }
                    }
                    else if (Model.UploadFields.Contains(prop.Name))
                    {
                        if (prop.GetValue(Model.Instance) == null)
                        {
                            // Upload inputs always allow several files, and their accepted types
                            // come from AcceptedFileExtensions.
                            FormFieldElements = FormRowElement(prop.Name, "", Model.DataId, Model.AcceptedFileExtensions, true, width, ishidden, isrequired);
                        }
                        else
                        {
                            FormFieldElements = FormRowElement(prop.Name, prop.GetValue(Model.Instance).ToString(), Model.DataId, Model.AcceptedFileExtensions, true, width, ishidden, isrequired);
                        }
                    }
                    else if (Model.EditorFields.Contains(prop.Name))
                    {
                        if (prop.GetValue(Model.Instance) == null)
                        {
                            FormFieldElements = FormRowElement(prop.Name, "editor", "", width, ishidden, isrequired, Model.DataId);
                        }
                        else
                        {
                            FormFieldElements = FormRowElement(prop.Name, "editor", prop.GetValue(Model.Instance).ToString(), width, ishidden, isrequired, Model.DataId);
                        }
                    }
                    else
                    {
                        if (prop.GetValue(Model.Instance) == null)
                        {
                            FormFieldElements = FormRowElement(prop.Name, "text", "", width, ishidden, isrequired, Model.DataId);
                        }
                        else
                        {
                            FormFieldElements = FormRowElement(prop.Name, "text", prop.GetValue(Model.Instance).ToString(), width, ishidden, isrequired, Model.DataId);
                        }
                    }
                }
                else
                {
                    var propertyValue = prop.GetValue(Model.Instance);
                    if (propertyValue != null)
                    {
                        var keyProp = prop.PropertyType.GetProperties().Where(pInfo => Attribute.IsDefined(pInfo, typeof(PrimaryKeyAttribute))).FirstOrDefault();
                        var itemKey = propertyValue.GetType().GetProperty(keyProp.Name).GetValue(propertyValue);
                        // Options come from a public static Get(string) method on the property
                        // type's base type, invoked with databaseName; the result is cast to
                        // IList.
                        var collectionFromDB = prop.PropertyType.BaseType.GetMethod("Get", new[] { typeof(string) })
                                                                .Invoke(null, new object[] { databaseName });

                        FormFieldElements += FormRowElement(prop.Name, itemKey.ToString(), (IList)collectionFromDB, width, ishidden, isrequired);
                    }
                    else
                    {
                        var collectionFromDB = prop.PropertyType.BaseType.GetMethod("Get", new[] { typeof(string) })
                                                                .Invoke(null, new object[] { databaseName });

                        FormFieldElements += FormRowElement(prop.Name, "", (IList)collectionFromDB, width, ishidden, isrequired);
                    }
                }
            }

            return FormFieldElements;
        }

        public static string FormCardBody(FormModel Model, string databaseName)
        {
            Type t = Model.Instance.GetType();
            string fieldLayout = "";

            // A non-empty Excludes list switches modes: every public property of Instance that is
            // not excluded gets its own full-width row, and Fields is ignored.
            if (Model.Excludes.Count > 0)
            {
                PropertyInfo[] props = t.GetProperties();
                foreach (PropertyInfo prop in props)
                {
                    if (!Model.Excludes.Contains(prop.Name))
                    {
                        var FormRow = GetFieldElement(prop, 1, Model, databaseName);
                        fieldLayout += $"<div class='row'>{FormRow}</div>";
                    }
                }
            }
            else
            {
                // Otherwise each inner list of Fields becomes one row in the listed order, its
                // length sets the column width, and every name in it must be a public property of
                // Instance.
                foreach (List<string> cols in Model.Fields)
                {
                    int colCount = cols.Count;
                    var FormRow = "";

                    foreach (string fieldName in cols)
                    {
                        PropertyInfo prop = t.GetProperty(fieldName);
                        FormRow += GetFieldElement(prop, colCount, Model, databaseName);
                    }

                    fieldLayout += $"<div class='row'>{FormRow}</div>";
                }
            }

            return $"<div class='card-body'>{fieldLayout}</div>";
        }

        public static string FormCardFooter(FormModel Model)
        {
            var messageElement = $"<div class='form-result-addsave'></div>";

            var elements = "";
            foreach (ButtonModel button in Model.Buttons)
            {
                // Every footer button carries the form's DataId in data-id, the same DataId that
                // ends the card's id.
                elements += $"<a href='javascript:void(0)' class='btn {button.CssClass}' data-id='{Model.DataId}'>{button.Title}</a>";
            }
            return $"{messageElement} <div class='card-footer text-end'>{elements}</div>";
        }


        public static string FormCardElement(FormModel Model, string databaseName)
        {
            var header = $"<div class='card-header {Model.HeaderCssClass}'><h3 class='card-title'>{Model.Title}</h3></div>";
            var body = FormCardBody(Model, databaseName);
            var footer = FormCardFooter(Model);
            // The card starts hidden, and its id joins CardJSId and DataId; for example, edit- and
            // 7 give edit-7. CardJSId is also added as a class, so all cards of one kind share a
            // class while each record keeps its own id.
            return $"<div class='card {Model.CardCSSClass} {Model.CardJSId}' id='{Model.CardJSId + Model.DataId}' style='display: none;'>{header} {body} {footer}</div>";
        }

        public static string GetForm(FormModel formModel, string databaseName)
        {
            string FormCard = "";
            // A null Instance produces an empty string and no card.
            if (formModel.Instance != null)
            {
                Type t = formModel.Instance.GetType();
                PropertyInfo propInfoPrimaryKey = t.GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(PrimaryKeyAttribute))).FirstOrDefault();

                if (propInfoPrimaryKey != null)
                {
                    int Id = Convert.ToInt32(propInfoPrimaryKey.GetValue(formModel.Instance));
                    // A primary key above 0 replaces Instance with the result of the base type's
                    // static GetbyId(databaseName, Id), so the form shows stored values rather
                    // than the passed ones. This change is written back into formModel. A key of 0
                    // or less keeps the object as passed.
                    if (Id > 0)
                    {
                        formModel.Instance = t.BaseType.GetMethod("GetbyId")
                                                                .Invoke(null, new object[] { databaseName, Id });
                    }
                }

                FormCard = FormCardElement(formModel, databaseName);
            }
            return FormCard;
        }

    }
}

/*
 * Builds the HTML for one archive card as strings. ArchiveCardElement combines an empty header div
 * with a body whose row holds the title link in the left half and the action buttons in the right
 * half. The title and every button share ArchiveModel.DataId in their data-id attributes, and each
 * ButtonModel in Buttons yields one floated link. All values are inserted as given, without HTML
 * encoding.
 */
using Drabenia.Areas.Administrator.Models;
using System.Collections.Generic;

namespace Drabenia.Areas.Administrator.HtmlModels
{
    public static class ArchiveCard
    {

        public static string ArchiveCardTitle(string Title, string CssClass, string DataId)
        {
            string dataid = "";
            // The title leaves out data-id entirely when DataId is null or empty, whereas
            // ArchiveCardButton always writes it, even as data-id=''.
            if (!string.IsNullOrEmpty(DataId))
            {
                dataid = $"data-id='{DataId}'";
            }
            var element = $"<a href='javascript:void(0)' class='btn input-group-text bg-transparent text-muted {CssClass} text-wrap' {dataid}>{Title}</a>";
            return $"<div class='input-group d-flex w-100 float-start my-1'>{element}</div>";
        }

        public static string ArchiveCardButton(string CssClass, string DataId, string ButtonTitle)
        {
            var element = $"<a href='javascript:void(0)' class='btn {CssClass}' data-id='{DataId}'>{ButtonTitle}</a>";
            return $"<div class='float-end my-1'>{element}</div>";
        }

        public static string ArchiveCardButtons(List<ButtonModel> Buttons, string DataId)
        {
            // Buttons are joined in list order with no separator, so an empty list gives an empty
            // string and the right column renders empty.
            string elements = "";
            foreach (var button in Buttons)
            {
                elements += ArchiveCardButton(button.CssClass, DataId, button.Title);
            }
            return elements;
        }

        public static string ArchiveCardHeader(string HeaderCssClass)
        {
            return $"<div class='card-header {HeaderCssClass}'></div>";
        }

        public static string ArchiveCardBody(ArchiveModel ArchiveModel)
        {
            var cardTitle = $"<div class='col-xl-6 col-lg-6 col-md-5 col-sm-5'>{ArchiveCardTitle(ArchiveModel.Title, ArchiveModel.TitleCssClass, ArchiveModel.DataId)}</div>";

            var cardButtons = $"<div class='col-xl-6 col-lg-6 col-md-7 col-sm-7'>{ArchiveCardButtons(ArchiveModel.Buttons, ArchiveModel.DataId)}</div>";

            var row = $"<div class='row'>{cardTitle} {cardButtons}</div>";

            return $"<div class='card-body p-4'>{row}</div>";
        }

        public static string ArchiveCardElement(ArchiveModel ArchiveModel)
        {
            var header = ArchiveCardHeader(ArchiveModel.HeaderCssClass);
            var body = ArchiveCardBody(ArchiveModel);
            return $"<div class='card card-aside color-card-radius p-0'>{header} {body}</div>";
        }

    }
}

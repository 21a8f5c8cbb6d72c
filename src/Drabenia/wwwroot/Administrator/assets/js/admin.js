// Functions the Administrator pages share: answers, archives, sortable lists and the menu order.

// Shows an answer card of an action (or a plain text as one) at the top right; autoHide takes it away after a while.
function notificate(type, html, autoHide) {
    $("#notification").remove();
    var box = $("<div id='notification' style='position: fixed; top: 1rem; right: 1rem; z-index: 2000; max-width: 25rem; cursor: pointer;'></div>").html(html);
    if (box.find(".card").length == 0) {
        box.html($("<div class='card p-2 text-white'></div>").addClass(type == "success" ? "bg-success" : "bg-danger").text(html));
    }
    box.on("click", function () { box.remove(); });
    $("body").append(box);
    if (autoHide) {
        setTimeout(function () { box.fadeOut("slow", function () { box.remove(); }); }, 4000);
    }
}

// Loads the archive of a source ("ArticleParts", "TrainingProgramTags", ...) of an article or a training program
// from its {source}Archive action into #{source}Archive-{id}.
function ShowArchive(source, id) {
    var owner = source.indexOf("TrainingProgram") == 0 ? { controller: "TrainingPrograms", key: "ProgramId" } : { controller: "Articles", key: "ArticleId" };
    $.ajax({
        type: "GET",
        url: "/Administrator/" + owner.controller + "/" + source + "Archive?" + owner.key + "=" + id,
        dataType: "html",
        cache: false,
        success: function (data) {
            $("#" + source + "Archive-" + id).html(data);
        },
        error: function () {
            notificate("error", "A server-related error has occurred!", true);
        }
    });
}

// The ids of a list's items in their order, as the sort actions split them: "3,1,2".
function getItems(selector) {
    return $(selector).children("[id]").map(function () { return this.id; }).get().join(",");
}

// Sends DATA to an action that answers with a message card and shows the card; done runs after a success.
function Send(type, url, DATA, done) {
    $.ajax({
        type: type,
        url: url,
        dataType: "html",
        data: DATA,
        cache: false,
        success: function (data) {
            var Result = $("<div />").append(data).find("#Result").html();
            if (Result == "Success") {
                notificate("success", data, true);
                done();
            } else if (Result == "Error") {
                notificate("error", data, true);
            } else { location.reload(); }
        },
        error: function () {
            notificate("error", "A server-related error has occurred!", true);
        }
    });
}

// Reloads the list of a list page (isAppend false) or adds its next page (true), with the text of #search-text.
// The page sets SearchList: url, the address of the list page with its own query ending in "?" or "&"; list, the
// selector of the list; renew, the selector of the parts (such as the "more" control) that the answer replaces.
var CurrentPageNo = 0;
function Search(isAppend) {
    CurrentPageNo = isAppend ? CurrentPageNo + 1 : 0;
    $.ajax({
        type: "GET",
        url: SearchList.url + "CurrentPageNo=" + CurrentPageNo + "&SearchText=" + encodeURIComponent($("#search-text").val()),
        dataType: "html",
        cache: false,
        success: function (data) {
            var answer = $("<div />").append(data);
            if (isAppend) {
                $(SearchList.list).append(answer.find(SearchList.list).html());
            } else {
                $(SearchList.list).html(answer.find(SearchList.list).html());
            }
            $(SearchList.renew).each(function () { $(this).replaceWith(answer.find("#" + this.id)); });
        },
        error: function () {
            notificate("error", "A server-related error has occurred!", true);
        }
    });
}

$(function () {
    $("#year").text(new Date().getFullYear());

    // Dragging a menu item stores the new order of its list.
    $("#side-menu-sortable, .sub-category-sortable").sortable({
        update: function () {
            Send("POST", "/Administrator/Home/AdminPageSort", "IdList=" + getItems(this), function () { });
        }
    });
});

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

$(function () {
    $("#year").text(new Date().getFullYear());

    // Dragging a menu item stores the new order of its list.
    $("#side-menu-sortable, .sub-category-sortable").sortable({
        update: function () {
            $.ajax({
                type: "POST",
                url: "/Administrator/Home/AdminPageSort",
                dataType: "html",
                data: "IdList=" + getItems(this),
                cache: false,
                success: function (data) {
                    var Result = $("<div />").append(data).find("#Result").html();
                    if (Result == "Success") {
                        notificate("success", data, true);
                    } else if (Result == "Error") {
                        notificate("error", data, true);
                    } else { location.reload(); }
                }
            });
        }
    });
});

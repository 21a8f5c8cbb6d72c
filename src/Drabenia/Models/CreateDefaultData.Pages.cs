/*
 * Seeds the top-level pages of four language sections, en, es, tr and ar, in that order, adding a
 * page only when no page of that name exists in any section. Every page goes through the same
 * steps: build the Page, count stored pages with its name, and on zero save it, set Id and OrderBy
 * to the returned id and save it again. The home page of each section is also stored as that
 * section's DefaultPage right after its insert. The English, Spanish and Turkish pages use the
 * left-to-right layout, and the Arabic pages use another template and the right-to-left layout.
 */
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using System.Linq;

namespace Drabenia.Models
{
    public partial class CreateDefaultData
    {
        /// <summary>
        /// The method can run again on a database that already holds some of these pages. Each
        /// block inserts only when its name is absent, so a rerun leaves existing pages as stored,
        /// including any edits made to them, and adds only the absent names. Nothing here wraps the
        /// writes in a transaction. If a Save throws partway, the pages already saved stay, and a
        /// later run picks up from the first absent name.
        /// </summary>
        public static void CreatePages(string databaseName)
        {
            #region English Pages
            // The "Default" template is fetched once and shared by the English, Spanish and
            // Turkish pages. If no template has that name, defaultTemplate is null and those pages are
            // built with a null Template. Nothing in this method checks for that.
            Template defaultTemplate = DrabeniaORM.Postgresql.Model<Template>.Get(databaseName, t => t.TemplateName == "Default").FirstOrDefault();
            // FirstOrDefault gives null when no section named "en" exists. Reading
            // englishSection.SectionName below then throws NullReferenceException. All four sections
            // must exist before this method runs. Each section is fetched just before its own
            // pages, so a missing later section fails only after the earlier languages' pages are
            // saved.
            Section englishSection = Model<Section>.Get(databaseName, s => s.SectionName == "en").FirstOrDefault();
            // Home is the only page in this method built with IsDefault = true. The Spanish and
            // Arabic home pages set it false, and the Turkish one leaves it unset. Like the detail
            // pages, home has IsMenu false, while every other English page sets IsMenu true.
            // PageFatherId 0 makes it a top-level page, which the read-back after its insert
            // filters on.
            Page page3 = new Page
            {
                PageName = "home",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Home",
                IsDefault = true,
            };
            // The check matches on PageName alone, not on section or language, so each name must
            // be unique across all four sections. A page whose name is already used anywhere is
            // skipped rather than added to this section. Because an existing page is never
            // rewritten, changes to the properties set here do not reach databases where the page
            // already exists.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page3.PageName) == 0)
            {
                // Save returns the new row's id. It is the only source of that id in this code,
                // and OrderBy needs it.
                var insertedId3 = page3.Save(databaseName);
                page3.Id = insertedId3;
                // OrderBy copies the id, so a page whose insert returns 12 ends with Id 12 and
                // OrderBy 12.
                page3.OrderBy = insertedId3;
                // The second Save stores OrderBy, which could not be known at the first insert.
                // Without it, the row keeps whatever OrderBy the first Save wrote.
                page3.Save(databaseName);

                // The home page is read back by PageFatherId 0 and name instead of reusing page3,
                // so DefaultPage receives the row as stored; FirstOrDefault takes the first match.
                Page defaultPage = Model<Page>.Get(databaseName, p => p.PageFatherId == 0 && p.PageName == page3.PageName).FirstOrDefault();
                // This link is made only inside the insert branch. If "home" already exists, the
                // English section's DefaultPage is not touched, whatever it currently holds.
                englishSection.DefaultPage = defaultPage;
                // The section is saved after both page saves, so it refers to a page row that
                // already has its id and OrderBy.
                englishSection.Save(databaseName);
            }
            // From here on, the English menu pages set IsMenu true and leave IsDefault unset.
            // PageName is the lower-case key the existence check compares, and PageTitle carries
            // the capitalised form, for example "news" and "News".
            Page page4 = new Page
            {
                PageName = "news",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "News",
            };
            // If "news" is found in any section, the whole block is skipped and page4 is dropped
            // without ever being saved.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page4.PageName) == 0)
            {
                var insertedId4 = page4.Save(databaseName);
                page4.Id = insertedId4;
                page4.OrderBy = insertedId4;
                page4.Save(databaseName);
            }
            // On a fresh database the absent pages are inserted in the order of these blocks. If
            // Save returns a larger id for each later insert, OrderBy follows the same order:
            // home, news, addons, features and so on.
            Page page5 = new Page
            {
                PageName = "addons",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Addons",
            };
            // Apart from defaultTemplate and englishSection, no state passes between blocks. A
            // block can be moved, removed or copied for a new page on its own, as long as the new
            // PageName is unused in every section.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page5.PageName) == 0)
            {
                var insertedId5 = page5.Save(databaseName);
                page5.Id = insertedId5;
                page5.OrderBy = insertedId5;
                page5.Save(databaseName);
            }
            Page page6 = new Page
            {
                PageName = "features",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Features",
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page6.PageName) == 0)
            {
                var insertedId6 = page6.Save(databaseName);
                page6.Id = insertedId6;
                page6.OrderBy = insertedId6;
                page6.Save(databaseName);
            }
            // This English page takes the bare name "video". The Spanish and Turkish video pages
            // use "video-es" and "video-tr" because the existence check ignores the section, and a
            // second page called "video" would be skipped.
            Page page7 = new Page
            {
                PageName = "video",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Video",
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page7.PageName) == 0)
            {
                var insertedId7 = page7.Save(databaseName);
                page7.Id = insertedId7;
                page7.OrderBy = insertedId7;
                page7.Save(databaseName);
            }
            Page page8 = new Page
            {
                PageName = "gallery",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Gallery"
            };
            // If a Save here throws, home through video are already stored and gallery and every
            // later page are not. A rerun skips the stored names and starts inserting at gallery.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page8.PageName) == 0)
            {
                var insertedId8 = page8.Save(databaseName);
                page8.Id = insertedId8;
                page8.OrderBy = insertedId8;
                page8.Save(databaseName);
            }
            // The login and sign-up pages are seeded as ordinary top-level menu pages. Nothing in
            // this method treats them differently from news or gallery.
            Page page9 = new Page
            {
                PageName = "login",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Login"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page9.PageName) == 0)
            {
                var insertedId9 = page9.Save(databaseName);
                page9.Id = insertedId9;
                page9.OrderBy = insertedId9;
                page9.Save(databaseName);
            }
            // Multi-word names join their words with hyphens, "sign-up" here and "contact-us"
            // below, while PageTitle uses spaces, as in "Sign up". The check compares the
            // hyphenated PageName exactly, so changing the separator would insert a new page
            // beside the old one on an existing database.
            Page page10 = new Page
            {
                PageName = "sign-up",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Sign up"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page10.PageName) == 0)
            {
                var insertedId10 = page10.Save(databaseName);
                page10.Id = insertedId10;
                page10.OrderBy = insertedId10;
                page10.Save(databaseName);
            }
            Page page11 = new Page
            {
                PageName = "about",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "About"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page11.PageName) == 0)
            {
                var insertedId11 = page11.Save(databaseName);
                page11.Id = insertedId11;
                page11.OrderBy = insertedId11;
                page11.Save(databaseName);
            }
            Page page12 = new Page
            {
                PageName = "contact-us",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Contact us"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page12.PageName) == 0)
            {
                var insertedId12 = page12.Save(databaseName);
                page12.Id = insertedId12;
                page12.OrderBy = insertedId12;
                page12.Save(databaseName);
            }
            // The three English detail pages set IsDetailPage true and IsMenu false. They are the
            // only pages in this region that set IsDetailPage at all; the rest keep Page's default
            // for it.
            Page page13 = new Page
            {
                PageName = "article-details",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Article Details"
            };
            // A detail page goes through the same count, insert, id assignment and second save as
            // a menu page; only the flags differ.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page13.PageName) == 0)
            {
                var insertedId13 = page13.Save(databaseName);
                page13.Id = insertedId13;
                page13.OrderBy = insertedId13;
                page13.Save(databaseName);
            }
            Page page14 = new Page
            {
                PageName = "program-details",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Program Details"
            };
            // Deleting one of these blocks does not remove the page from databases where it
            // already exists. This method only adds pages and never changes a page that was stored
            // before the run.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page14.PageName) == 0)
            {
                var insertedId14 = page14.Save(databaseName);
                page14.Id = insertedId14;
                page14.OrderBy = insertedId14;
                page14.Save(databaseName);
            }
            Page page15 = new Page
            {
                PageName = "user-details",
                PageFatherId = 0,
                PageSection = englishSection.SectionName,
                PageLanguage = englishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "User Details"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page15.PageName) == 0)
            {
                var insertedId15 = page15.Save(databaseName);
                page15.Id = insertedId15;
                page15.OrderBy = insertedId15;
                page15.Save(databaseName);
            }
            #endregion
            #region Spanish Pages
            Section spanishSection = Model<Section>.Get(databaseName, s => s.SectionName == "es").FirstOrDefault();
            // The Spanish home page sets IsDefault false yet still becomes the section's
            // DefaultPage below. In this code the IsDefault flag and the section's DefaultPage
            // link are set independently.
            Page spanishPage17 = new Page
            {
                PageName = "página-de-inicio",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Página De Inicio",
                IsDefault = false
            };
            // Because the home check is by name only, the Spanish home page is inserted and linked
            // even when the English one already existed, and the reverse also holds. Each
            // language's home block depends only on its own name.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == spanishPage17.PageName) == 0)
            {
                var insertedId17 = spanishPage17.Save(databaseName);
                spanishPage17.Id = insertedId17;
                spanishPage17.OrderBy = insertedId17;
                spanishPage17.Save(databaseName);

                // The read-back reuses spanishPage17.PageName, so renaming the page keeps the
                // lookup in step with it.
                Page spanishDefaultPage = Model<Page>.Get(databaseName, p => p.PageFatherId == 0 && p.PageName == spanishPage17.PageName).FirstOrDefault();
                // As in the English region, DefaultPage is set only when the home page was
                // inserted in this run.
                spanishSection.DefaultPage = spanishDefaultPage;
                spanishSection.Save(databaseName);

            }
            // The Spanish menu pages follow the English list in the same order, with the same
            // IsMenu and Layout values, under section "es".
            Page page18 = new Page
            {
                PageName = "noticias",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Noticias"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page18.PageName) == 0)
            {
                var insertedId18 = page18.Save(databaseName);
                page18.Id = insertedId18;
                page18.OrderBy = insertedId18;
                page18.Save(databaseName);
            }
            Page page19 = new Page
            {
                PageName = "complementos",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Complementos"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page19.PageName) == 0)
            {
                var insertedId19 = page19.Save(databaseName);
                page19.Id = insertedId19;
                page19.OrderBy = insertedId19;
                page19.Save(databaseName);
            }
            Page page20 = new Page
            {
                PageName = "características",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Características"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page20.PageName) == 0)
            {
                var insertedId20 = page20.Save(databaseName);
                page20.Id = insertedId20;
                page20.OrderBy = insertedId20;
                page20.Save(databaseName);
            }
            // The "-es" suffix keeps this name apart from the English "video". With the bare name,
            // the existence check would find the English page and skip this one, leaving the
            // Spanish section without a video page. Its PageTitle stays "Video", since titles are
            // never checked.
            Page page21 = new Page
            {
                PageName = "video-es",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Video"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page21.PageName) == 0)
            {
                var insertedId21 = page21.Save(databaseName);
                page21.Id = insertedId21;
                page21.OrderBy = insertedId21;
                page21.Save(databaseName);
            }
            Page page22 = new Page
            {
                PageName = "galería",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Galería"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page22.PageName) == 0)
            {
                var insertedId22 = page22.Save(databaseName);
                page22.Id = insertedId22;
                page22.OrderBy = insertedId22;
                page22.Save(databaseName);
            }
            Page page23 = new Page
            {
                PageName = "acceso",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Acceso"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page23.PageName) == 0)
            {
                var insertedId23 = page23.Save(databaseName);
                page23.Id = insertedId23;
                page23.OrderBy = insertedId23;
                page23.Save(databaseName);
            }
            Page page24 = new Page
            {
                PageName = "inscribirse",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Inscribirse"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page24.PageName) == 0)
            {
                var insertedId24 = page24.Save(databaseName);
                page24.Id = insertedId24;
                page24.OrderBy = insertedId24;
                page24.Save(databaseName);
            }
            Page page25 = new Page
            {
                PageName = "sobre",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Sobre"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page25.PageName) == 0)
            {
                var insertedId25 = page25.Save(databaseName);
                page25.Id = insertedId25;
                page25.OrderBy = insertedId25;
                page25.Save(databaseName);
            }
            Page page26 = new Page
            {
                PageName = "contáctenos",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Contáctenos"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page26.PageName) == 0)
            {
                var insertedId26 = page26.Save(databaseName);
                page26.Id = insertedId26;
                page26.OrderBy = insertedId26;
                page26.Save(databaseName);
            }
            // Spanish has three detail pages like English (article, program and user), each with
            // IsDetailPage true and IsMenu false.
            Page page27 = new Page
            {
                PageName = "detalles-del-artículo",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Detalles Del Artículo"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page27.PageName) == 0)
            {
                var insertedId27 = page27.Save(databaseName);
                page27.Id = insertedId27;
                page27.OrderBy = insertedId27;
                page27.Save(databaseName);
            }
            Page page28 = new Page
            {
                PageName = "detalles-del-programa",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Detalles Del Programa"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page28.PageName) == 0)
            {
                var insertedId28 = page28.Save(databaseName);
                page28.Id = insertedId28;
                page28.OrderBy = insertedId28;
                page28.Save(databaseName);
            }
            Page page29 = new Page
            {
                PageName = "detalles-de-usuario",
                PageFatherId = 0,
                PageSection = spanishSection.SectionName,
                PageLanguage = spanishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Detalles de usuario"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page29.PageName) == 0)
            {
                var insertedId29 = page29.Save(databaseName);
                page29.Id = insertedId29;
                page29.OrderBy = insertedId29;
                page29.Save(databaseName);
            }
            #endregion
            #region Turkish Pages
            // The Turkish pages reuse defaultTemplate from the English region, so they too need the
            // "Default" template to exist.
            Section turkishSection = Model<Section>.Get(databaseName, s => s.SectionName == "tr").FirstOrDefault();
            // The Turkish home page leaves IsDefault unset, so it takes whatever default the Page
            // type gives it, while English sets true and Spanish and Arabic set false.
            Page page39 = new Page
            {
                PageName = "anasayfa",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Anasayfa",
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page39.PageName) == 0)
            {
                var insertedId39 = page39.Save(databaseName);
                page39.Id = insertedId39;
                page39.OrderBy = insertedId39;
                page39.Save(databaseName);

                // The lookup spells out "anasayfa" instead of reading page39.PageName. The two
                // strings must change together, or the query returns null and the Turkish
                // section's DefaultPage is saved as null.
                Page defaultPage = Model<Page>.Get(databaseName, p => p.PageFatherId == 0 && p.PageName == "anasayfa").FirstOrDefault();
                turkishSection.DefaultPage = defaultPage;
                turkishSection.Save(databaseName);
            }
            // The Turkish menu pages follow the same sequence as the English ones, from news
            // through contact, with IsMenu true and the left-to-right layout.
            Page page40 = new Page
            {
                PageName = "haberler",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Haberler"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page40.PageName) == 0)
            {
                var insertedId40 = page40.Save(databaseName);
                page40.Id = insertedId40;
                page40.OrderBy = insertedId40;
                page40.Save(databaseName);
            }
            Page page41 = new Page
            {
                PageName = "eklentiler",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Eklentiler"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page41.PageName) == 0)
            {
                var insertedId41 = page41.Save(databaseName);
                page41.Id = insertedId41;
                page41.OrderBy = insertedId41;
                page41.Save(databaseName);

            }
            Page page42 = new Page
            {
                PageName = "özellikleri",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Özellikleri"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page42.PageName) == 0)
            {
                var insertedId42 = page42.Save(databaseName);
                page42.Id = insertedId42;
                page42.OrderBy = insertedId42;
                page42.Save(databaseName);
            }
            // The "-tr" suffix serves the same purpose as "-es": without it, this page's name
            // would collide with the English "video" in the name-only check.
            Page page43 = new Page
            {
                PageName = "video-tr",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Video"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page43.PageName) == 0)
            {
                var insertedId43 = page43.Save(databaseName);
                page43.Id = insertedId43;
                page43.OrderBy = insertedId43;
                page43.Save(databaseName);
            }
            Page page44 = new Page
            {
                PageName = "galeri",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Galeri"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page44.PageName) == 0)
            {
                var insertedId44 = page44.Save(databaseName);
                page44.Id = insertedId44;
                page44.OrderBy = insertedId44;
                page44.Save(databaseName);
            }
            // Turkish names carry letters such as "ş", "ü" and the dotless "ı". The check compares
            // strings exactly, so replacing them with plain "s", "u" or "i" would not match an
            // existing row and would insert a duplicate page.
            Page page45 = new Page
            {
                PageName = "giriş",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Giriş"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page45.PageName) == 0)
            {
                var insertedId45 = page45.Save(databaseName);
                page45.Id = insertedId45;
                page45.OrderBy = insertedId45;
                page45.Save(databaseName);
            }
            Page page46 = new Page
            {
                PageName = "üye-ol",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Üye Ol"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page46.PageName) == 0)
            {
                var insertedId46 = page46.Save(databaseName);
                page46.Id = insertedId46;
                page46.OrderBy = insertedId46;
                page46.Save(databaseName);
            }
            Page page47 = new Page
            {
                PageName = "hakkımızda",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Hakkımızda"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page47.PageName) == 0)
            {
                var insertedId47 = page47.Save(databaseName);
                page47.Id = insertedId47;
                page47.OrderBy = insertedId47;
                page47.Save(databaseName);
            }
            Page page48 = new Page
            {
                PageName = "bize-ulaşın",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Bize Ulaşın"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page48.PageName) == 0)
            {
                var insertedId48 = page48.Save(databaseName);
                page48.Id = insertedId48;
                page48.OrderBy = insertedId48;
                page48.Save(databaseName);
            }
            // The Turkish region's detail pages are these two, both with IsDetailPage true and
            // IsMenu false.
            Page page49 = new Page
            {
                PageName = "makale-detayları",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Makale Detayları"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page49.PageName) == 0)
            {
                var insertedId49 = page49.Save(databaseName);
                page49.Id = insertedId49;
                page49.OrderBy = insertedId49;
                page49.Save(databaseName);
            }
            // This last Turkish page closes the region. The Arabic region that follows fetches its
            // own template and section and shares no variables with the regions above except
            // databaseName.
            Page page50 = new Page
            {
                PageName = "kullanıcı-detayları",
                PageFatherId = 0,
                PageSection = turkishSection.SectionName,
                PageLanguage = turkishSection.SectionName,
                Template = defaultTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-ltr.cshtml",
                PageTitle = "Kullanıcı detayları"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page50.PageName) == 0)
            {
                var insertedId50 = page50.Save(databaseName);
                page50.Id = insertedId50;
                page50.OrderBy = insertedId50;
                page50.Save(databaseName);
            }
            #endregion
            #region Arabic Pages
            // Arabic pages use their own "inct" template and "_Layout-rtl.cshtml". The other three
            // languages share defaultTemplate and "_Layout-ltr.cshtml". If "inct" does not exist, every
            // Arabic page is built with a null Template.
            Template inctTemplate = Model<Template>.Get(databaseName, t => t.TemplateName == "inct").FirstOrDefault();
            Section arabicSection = Model<Section>.Get(databaseName, s => s.SectionName == "ar").FirstOrDefault();
            // Arabic home sets IsDefault false explicitly, like the Spanish one, and still becomes
            // the Arabic section's DefaultPage after its insert.
            Page page59 = new Page
            {
                PageName = "الصفحة-الرئيسية",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = false,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "الصفحة الرئيسية",
                IsDefault = false
            };
            // Arabic names go through the same exact-string check as all the others.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page59.PageName) == 0)
            {
                var insertedId59 = page59.Save(databaseName);
                page59.Id = insertedId59;
                page59.OrderBy = insertedId59;
                page59.Save(databaseName);

                // The read-back uses page59.PageName, as in the English and Spanish regions.
                Page defaultPage = Model<Page>.Get(databaseName, p => p.PageFatherId == 0 && p.PageName == page59.PageName).FirstOrDefault();
                arabicSection.DefaultPage = defaultPage;
                // This is the last section write in the method. Each of the four sections is saved
                // at most once per run, and only when its home page was inserted in that run.
                arabicSection.Save(databaseName);
            }
            // The Arabic menu pages repeat the English sequence with inctTemplate and
            // "_Layout-rtl.cshtml". A page added to another language needs its own Arabic block,
            // with a name unused in every section.
            Page page60 = new Page
            {
                PageName = "الأخبار",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "الأخبار"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page60.PageName) == 0)
            {
                var insertedId60 = page60.Save(databaseName);
                page60.Id = insertedId60;
                page60.OrderBy = insertedId60;
                page60.Save(databaseName);
            }
            Page page61 = new Page
            {
                PageName = "الإضافات",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "الإضافات"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page61.PageName) == 0)
            {
                var insertedId61 = page61.Save(databaseName);
                page61.Id = insertedId61;
                page61.OrderBy = insertedId61;
                page61.Save(databaseName);

            }
            Page page62 = new Page
            {
                PageName = "المميزات",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "المميزات"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page62.PageName) == 0)
            {
                var insertedId62 = page62.Save(databaseName);
                page62.Id = insertedId62;
                page62.OrderBy = insertedId62;
                page62.Save(databaseName);
            }
            // The Arabic video page needs no suffix, since its name already differs from "video",
            // "video-es" and "video-tr".
            Page page63 = new Page
            {
                PageName = "فيديو",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "فيديو"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page63.PageName) == 0)
            {
                var insertedId63 = page63.Save(databaseName);
                page63.Id = insertedId63;
                page63.OrderBy = insertedId63;
                page63.Save(databaseName);
            }
            // Each Arabic PageTitle is the PageName with spaces where the name has hyphens, so a
            // two-word title becomes a hyphen-joined name.
            Page page64 = new Page
            {
                PageName = "ألبوم-صور",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "ألبوم صور"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page64.PageName) == 0)
            {
                var insertedId64 = page64.Save(databaseName);
                page64.Id = insertedId64;
                page64.OrderBy = insertedId64;
                page64.Save(databaseName);
            }
            Page page65 = new Page
            {
                PageName = "تسجيل-دخول",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "تسجيل دخول"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page65.PageName) == 0)
            {
                var insertedId65 = page65.Save(databaseName);
                page65.Id = insertedId65;
                page65.OrderBy = insertedId65;
                page65.Save(databaseName);
            }
            Page page66 = new Page
            {
                PageName = "تسجيل-جديد",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "تسجيل جديد"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page66.PageName) == 0)
            {
                var insertedId66 = page66.Save(databaseName);
                page66.Id = insertedId66;
                page66.OrderBy = insertedId66;
                page66.Save(databaseName);
            }
            Page page67 = new Page
            {
                PageName = "حول",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "حول"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page67.PageName) == 0)
            {
                var insertedId67 = page67.Save(databaseName);
                page67.Id = insertedId67;
                page67.OrderBy = insertedId67;
                page67.Save(databaseName);
            }
            Page page68 = new Page
            {
                PageName = "اتصل-بنا",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = true,
                PageEnable = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "اتصل بنا"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page68.PageName) == 0)
            {
                var insertedId68 = page68.Save(databaseName);
                page68.Id = insertedId68;
                page68.OrderBy = insertedId68;
                page68.Save(databaseName);
            }
            // The three Arabic detail pages mirror the English and Spanish ones: IsDetailPage
            // true, IsMenu false and the right-to-left layout.
            Page page69 = new Page
            {
                PageName = "تفاصيل-مقال",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "تفاصيل مقال"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page69.PageName) == 0)
            {
                var insertedId69 = page69.Save(databaseName);
                page69.Id = insertedId69;
                page69.OrderBy = insertedId69;
                page69.Save(databaseName);
            }
            Page page70 = new Page
            {
                PageName = "تفاصيل-برنامج",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "تفاصيل برنامج"
            };
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page70.PageName) == 0)
            {
                var insertedId70 = page70.Save(databaseName);
                page70.Id = insertedId70;
                page70.OrderBy = insertedId70;
                page70.Save(databaseName);
            }
            Page page71 = new Page
            {
                PageName = "تفاصيل-العضو",
                PageFatherId = 0,
                PageSection = arabicSection.SectionName,
                PageLanguage = arabicSection.SectionName,
                Template = inctTemplate,
                IsMenu = false,
                PageEnable = true,
                IsDetailPage = true,
                Layout = "_Layout-rtl.cshtml",
                PageTitle = "تفاصيل العضو"
            };
            // The Arabic user-detail page is the last one seeded. The method then returns with no
            // result, whether or not anything was inserted.
            if (Model<Page>.GetCount(databaseName, p => p.PageName == page71.PageName) == 0)
            {
                var insertedId71 = page71.Save(databaseName);
                page71.Id = insertedId71;
                page71.OrderBy = insertedId71;
                page71.Save(databaseName);
            }
            #endregion
        }
    }
}

/*
 * Turns the flat list of menu rows from the repository into a nested view-model tree of top-level
 * entries, their submenus and one further level of child entries. A row is linked to its parent by
 * holding the parent's Id in MenuId. Listar makes two passes over the same list, first over rows
 * flagged EMenu and then over rows flagged neither EMenu nor SubMenu, and each pass builds the
 * same child structure. Adicionar and Obter go straight to the repository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class MenuService : BaseService, IMenuService
    {
        private readonly IMenuRepository _menuRepository;

        public MenuService(IMenuRepository menuRepository)
        {
            _menuRepository = menuRepository;
        }

        /// <summary>
        /// Unlike the log services, no field is adjusted before the row is stored.
        /// </summary>
        public void Adicionar(MenuPostgreSql request)
        {
            _menuRepository.Adicionar(request);
        }

        /// <summary>
        /// The tree is only three levels deep: the children of a grandchild row are never looked
        /// up.
        /// </summary>
        public IEnumerable<SchemeMenuViewModel> Listar(MenuPostgreSql request)
        {
            IEnumerable<MenuPostgreSql> lista = _menuRepository.Listar(request);

            // Rows sharing an Id collapse into one group, and only the first row of each group
            // supplies the menu's fields.
            IEnumerable<IGrouping<Guid, MenuPostgreSql>> listaMenu = lista.Where(x => x.EMenu).GroupBy(x => x.Id);

            List<SchemeMenuViewModel> menu = new List<SchemeMenuViewModel>(0);

            foreach (IGrouping<Guid, MenuPostgreSql> item in listaMenu)
            {
                // A group from GroupBy always has at least one element, so obj is not null here.
                MenuPostgreSql obj = item.FirstOrDefault();

                SchemeMenuViewModel viewModel = new SchemeMenuViewModel
                {
                    Submenu = new List<SubmenuMenuViewModel>(0),

                    Menu = new MenuMenuViewModel
                    {
                        Name = obj.Nome,
                        Disabled = obj.Desabilitado,
                        Href = obj.Href,
                        External = obj.Externo,
                        Icon = obj.Icone,
                        Internal = obj.Interno,
                        Ismenu = obj.EMenu,
                        Order = obj.Ordem,
                        Visible = obj.Visivel,
                    }
                };

                // Direct children are found by scanning the whole list for rows whose MenuId
                // equals this menu's Id; rows with a null MenuId never match.
                foreach (MenuPostgreSql itemSub in lista.Where(x => x.MenuId is not null && x.MenuId == item.Key))
                {
                    // lista is enumerated again by each Where, Any and Select, so if the
                    // repository returns a lazily evaluated sequence, that source is re-read each
                    // time. Childsubmenu keeps the deferred Select query rather than a
                    // materialized list.
                    var listaSub = lista.Where(x => x.MenuId is not null && x.MenuId == itemSub.Id);

                    // The shape depends on whether the child has children of its own. Example: row
                    // B has MenuId equal to A's Id; if row C has MenuId equal to B's Id, B becomes
                    // Childmenu with Childsubmenu holding C, and Detail is null. If no such row
                    // exists, B becomes Detail and both other fields are null.
                    SubmenuMenuViewModel submenu = listaSub.Any() ? new SubmenuMenuViewModel
                    {
                        Detail = null,
                        Childmenu = new ChildmenuMenuViewModel
                        {
                            Name = itemSub.Nome,
                            Disabled = itemSub.Desabilitado,
                            Href = itemSub.Href,
                            External = itemSub.Externo,
                            Icon = itemSub.Icone,
                            Internal = itemSub.Interno,
                            Order = itemSub.Ordem,
                            Visible = itemSub.Visivel,
                        },

                        Childsubmenu = listaSub.Select(itemSubSub => new ChildsubmenuMenuViewModel
                        {
                            Childdetail = new ChilddetailMenuViewModel
                            {
                                Name = itemSubSub.Nome,
                                Disabled = itemSubSub.Desabilitado,
                                Href = itemSubSub.Href,
                                External = itemSubSub.Externo,
                                Internal = itemSubSub.Interno,
                                Order = itemSubSub.Ordem,
                                Visible = itemSubSub.Visivel,
                            }
                        })
                    } : new()
                    {
                        Detail = new DetailMenuViewModel
                        {
                            Name = itemSub.Nome,
                            Disabled = itemSub.Desabilitado,
                            Href = itemSub.Href,
                            External = itemSub.Externo,
                            Icon = itemSub.Icone,
                            Internal = itemSub.Interno,
                            Order = itemSub.Ordem,
                            Visible = itemSub.Visivel,
                        },
                        Childsubmenu = null,
                        Childmenu = null
                    };

                    // Submenus are added in list order; Order is only copied and nothing is sorted
                    // here.
                    viewModel.Submenu.Add(submenu);
                }

                menu.Add(viewModel);
            }


            // Second pass over top-level rows that are neither menus nor submenus. Nothing here
            // excludes rows that also have a MenuId, so such a row appears both as a top-level
            // entry and under its parent.
            IEnumerable<IGrouping<Guid, MenuPostgreSql>> listaSubMenu = lista.Where(x => !x.EMenu && !x.SubMenu).GroupBy(x => x.Id);

            foreach (IGrouping<Guid, MenuPostgreSql> item in listaSubMenu)
            {
                MenuPostgreSql obj = item.FirstOrDefault();

                // Ismenu is copied from EMenu, so entries from this pass carry false and those
                // from the first pass carry true.
                SchemeMenuViewModel viewModel = new SchemeMenuViewModel
                {
                    Submenu = new List<SubmenuMenuViewModel>(0),

                    Menu = new MenuMenuViewModel
                    {
                        Name = obj.Nome,
                        Disabled = obj.Desabilitado,
                        Href = obj.Href,
                        External = obj.Externo,
                        Icon = obj.Icone,
                        Internal = obj.Interno,
                        Ismenu = obj.EMenu,
                        Order = obj.Ordem,
                        Visible = obj.Visivel,
                    }
                };

                // This child construction repeats the first pass; a change to one block needs the
                // same change in the other.
                foreach (MenuPostgreSql itemSub in lista.Where(x => x.MenuId is not null && x.MenuId == item.Key))
                {
                    var listaSub = lista.Where(x => x.MenuId is not null && x.MenuId == itemSub.Id);

                    SubmenuMenuViewModel submenu = listaSub.Any() ? new SubmenuMenuViewModel
                    {
                        Detail = null,
                        Childmenu = new ChildmenuMenuViewModel
                        {
                            Name = itemSub.Nome,
                            Disabled = itemSub.Desabilitado,
                            Href = itemSub.Href,
                            External = itemSub.Externo,
                            Icon = itemSub.Icone,
                            Internal = itemSub.Interno,
                            Order = itemSub.Ordem,
                            Visible = itemSub.Visivel,
                        },

                        Childsubmenu = listaSub.Select(itemSubSub => new ChildsubmenuMenuViewModel
                        {
                            Childdetail = new ChilddetailMenuViewModel
                            {
                                Name = itemSubSub.Nome,
                                Disabled = itemSubSub.Desabilitado,
                                Href = itemSubSub.Href,
                                External = itemSubSub.Externo,
                                Internal = itemSubSub.Interno,
                                Order = itemSubSub.Ordem,
                                Visible = itemSubSub.Visivel,
                            }
                        })
                    } : new()
                    {
                        Detail = new DetailMenuViewModel
                        {
                            Name = itemSub.Nome,
                            Disabled = itemSub.Desabilitado,
                            Href = itemSub.Href,
                            External = itemSub.Externo,
                            Icon = itemSub.Icone,
                            Internal = itemSub.Interno,
                            Order = itemSub.Ordem,
                            Visible = itemSub.Visivel,
                        },
                        Childsubmenu = null,
                        Childmenu = null
                    };

                    viewModel.Submenu.Add(submenu);
                }

                menu.Add(viewModel);
            }

            // All EMenu entries come first, in order of each Id's first appearance, followed by
            // the second-pass entries.
            return menu;
        }

        public MenuPostgreSql Obter(MenuPostgreSql request)
        {
            return _menuRepository.Obter(request);
        }
    }
}

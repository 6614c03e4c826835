/*
 * Plain data carrier that pairs a name, an extension, a content string and a path named Patch with
 * a store Guid.
 */
namespace LordaVio.Shared.Domain.Entities.Generico
{
    using System;

    public class Cdns
    {
        public string Name { get; set; }

        public Guid StoreId { get; set; }

        public string Patch { get; set; }

        public string Content { get; set; }

        public string Extension { get; set; }
    }
}

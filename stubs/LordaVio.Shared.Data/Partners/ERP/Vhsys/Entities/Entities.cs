// Stand-in for the client of Vhsys's API (no Vhsys server here): a file of the points engine imports this namespace but uses none of its types.
namespace LordaVio.Shared.Data.Partners.ERP.Vhsys.Entities
{
}

-- ISYFakt_spec: the spec of the package isy_fakt, the rental invoicing's checks and its posting
-- (Invoicing.Fakturering; the body is ISYFakt_body). As the update job reads a package (see jt_pkhd).
create package isy_fakt as
function CheckValidLeaseData(p_lealease_id number) return varchar2;
function CheckValidInvoiceBase(p_lealease_id number) return varchar2;
function CheckValidInvoice(p_lealease_id number) return varchar2;
procedure Invoice(p_batch_id number, p_batch_ident varchar2, p_leaout_id number, p_accounting_period number, p_accounting_year number, p_result out varchar2);
end isy_fakt;
/

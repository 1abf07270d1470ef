-- The database the program's SQL reads, for PostgreSQL (which stands in for SQL Server):
-- the dbo schema, isnull(a, b), and the stored procedures as functions.
create schema if not exists dbo;

create or replace function isnull(value anyelement, replacement anyelement) returns anyelement
    language sql immutable as 'select coalesce(value, replacement)';

create table dbo.dokumenttyp (
    dokumenttypnr integer primary key,
    bezeichnung varchar(255) not null default '',
    ErstellungInOffice boolean not null default false,
    vsconvertsf integer
);

-- dokument: the file itself; pdfdokument: its stored PDF.
create table dbo.dokument (
    dokumentid varchar(50) primary key,
    dokumenttypnr integer not null references dbo.dokumenttyp,
    dokumentname varchar(255) not null default '',
    extension varchar(20) not null default '',
    dokument bytea,
    pdfdokument bytea
);

-- The spreadsheet macros run for a document, in reihenfolge order; the name comes first.
create table ondoc_macros (
    makroname varchar(255) not null,
    dokumentid varchar(50) not null,
    reihenfolge integer not null default 0
);

-- The mailing-line layout of a document type (ondoc_get_versandstrasse_parameter).
create table versandstrasse_parameter (
    dokumenttypnr integer primary key references dbo.dokumenttyp,
    logo boolean not null default false,
    logocolor boolean not null default false,
    logotop integer not null default 0,
    logoleft integer not null default 0,
    logoheight integer not null default 0,
    logowidth integer not null default 0,
    pages varchar(255) not null default '',
    vscript text not null default ''
);

-- The layout of the document's type, or of doktyp where it is given.
create or replace function ondoc_get_versandstrasse_parameter(dokumentid text, doktyp text default null)
    returns setof versandstrasse_parameter language sql stable as $$
    select p.* from versandstrasse_parameter p
    where p.dokumenttypnr = coalesce(ondoc_get_versandstrasse_parameter.doktyp::integer,
        (select d.dokumenttypnr from dbo.dokument d where d.dokumentid = ondoc_get_versandstrasse_parameter.dokumentid))
$$;

-- Where the signatures of a document type stand (sp_signatureposition).
create table signaturposition (
    dokumenttypnr integer not null references dbo.dokumenttyp,
    bookmark varchar(255) not null,
    posleft integer not null default 0,
    postop integer not null default 0,
    width integer not null default 0,
    height integer not null default 0,
    type integer not null default 0
);

create or replace function sp_signatureposition(dokumenttypnr text, officeversion text default null, machinname text default null,
    dokumentid text default null, pages text default null)
    returns setof signaturposition language sql stable as $$
    select s.* from signaturposition s where s.dokumenttypnr = sp_signatureposition.dokumenttypnr::integer
$$;

-- Tables of the point of sale, as the DataContext classes read and write them.
-- psql -d medicine -f schema.sql

CREATE TABLE tb_user (
    userid serial PRIMARY KEY,
    usercode text,
    userpassword text,
    usertypeid int,
    userisdocter bool,
    username text,
    usercode2 text,
    user2id int,
    usergroup text,
    usergroupid int
);

CREATE TABLE tb_bank (
    bankid serial PRIMARY KEY,
    userid int,
    bankcode text,
    banknumber text,
    bankname text,
    bankqr bytea,
    ismain bool
);

CREATE TABLE tb_customer (
    customerid serial PRIMARY KEY,
    customername text,
    customeraddress text,
    customercode text,
    customerage text,
    customerdate timestamp without time zone DEFAULT now(),
    customerphonenumber text
);

CREATE TABLE tb_item (
    itemid serial PRIMARY KEY,
    itemcode text,
    itembarcode text,
    itemname text,
    itemproperties text,
    itemtypename text,
    itemunit text,
    itemtag int[],
    itemcountry text,
    itemcompany text,
    itemwrap text,
    itemnumber text,
    itemcanreturn bool,
    itemquantity double precision,
    itemenable bool DEFAULT true,
    itemnote text,
    itemstore int[],
    itemversion int,
    itemshow bool,
    itemlevel text,
    itemuse text,
    itemcontent text,
    itemtypeid int,
    itemusermanual text
);

CREATE TABLE tb_itemprice (
    itempriceid serial PRIMARY KEY,
    itemid int,
    itemprice numeric,
    itempricedate timestamp without time zone DEFAULT now()
);

CREATE TABLE tb_bill (
    billid serial PRIMARY KEY,
    isreturn bool,
    billdate timestamp without time zone DEFAULT now(),
    billbuyer text,
    billphonenumber text,
    billaddress text,
    invoicepaymethod text,
    invoicebanknumber text,
    billuserid int,
    billusername text,
    billtotalamount numeric,
    billtotalamountinwords text,
    billimportagentgroupid int,
    billimportagentid int,
    billimportagentname text,
    billusedate timestamp without time zone,
    billimportagentgroupname text,
    billbuyercode text,
    billbuyerage text,
    billcash numeric,
    billchange numeric,
    billtransfer numeric,
    billprescriptionid int,
    billprescriptiondata text,
    billnote text,
    invoicebankcode text,
    billqrkey text
);

CREATE TABLE tb_billdetal (
    billdetalid bigserial PRIMARY KEY,
    billid int,
    billdetaordernumber int,
    billdetaitemname text,
    billdetaitemunit text,
    billdetaitemquantity double precision,
    billdetaitemprice numeric,
    billdetaitemtotalamount numeric,
    billdetanote text,
    billdetaitemid int,
    billdetadate timestamp without time zone DEFAULT now(),
    billdetaitemcode text
);

CREATE TABLE tb_prescription (
    prescriptionid serial PRIMARY KEY,
    prescriptioncode text,
    prescriptiondate timestamp without time zone,
    patientcode int,
    patientname text,
    patientaddress text,
    patientage text,
    patientdiagnose text,
    patientbirthdayyear int,
    doctorcode text,
    doctorname text,
    doctornote text,
    doctorroomid int,
    patientgender text,
    patientweight double precision,
    doctorid int,
    doctordepartmentname text
);

CREATE TABLE tb_prescriptiondetal (
    prescriptiondetalid serial PRIMARY KEY,
    prescriptionid int,
    pd_itemid int,
    pd_itemcode text,
    dosage text,
    usermanual text,
    pd_itemunit text,
    pd_itemname text,
    pd_itemquatity double precision
);

CREATE TABLE tb_report (
    reportid serial PRIMARY KEY,
    reportdate timestamp without time zone DEFAULT now(),
    reportname text,
    reportvalue bytea,
    reporttype int,
    reportuser int,
    report_masterid int,
    reportenable bool DEFAULT true,
    reportprintsize int,
    reportsql text,
    reportrowname int,
    reportrowformat int,
    reportrowdata int,
    reportuseruse int[],
    reportfilename text
);

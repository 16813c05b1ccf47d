-- Заглушка (stand-in) сервера АИИС-1: схема банка (Oracle) в PostgreSQL, только таблицы и колонки, которые читает модуль.

-- диалект Oracle: to_date возвращает дату со временем, timestamp + число дней, rownum
do $$ begin execute format('alter database %I set search_path = public, pg_catalog', current_database()); end $$;
set search_path = public, pg_catalog;

create function public.to_date(text, text) returns timestamp
    language sql immutable as 'select pg_catalog.to_timestamp($1, upper($2))::timestamp';

create function public.timestamp_plus_days(timestamp, integer) returns timestamp
    language sql immutable as 'select $1 + make_interval(days => $2)';

create operator public.+ (leftarg = timestamp, rightarg = integer, function = public.timestamp_plus_days);

create table d_version (step integer, num integer, rownum integer);

create table comchan (chanid integer primary key, name varchar(100), comname varchar(100), setting bytea);

create table DSROBJ (dcid integer, objid integer, name varchar(100), fchan integer, rchan integer, primary key (dcid, objid));

create table devref (devid integer primary key, title varchar(100), devtype integer);

create table devices (dcid integer, objid integer, devinc integer, device integer, sernum varchar(50),
                      pass varchar(50), login varchar(50), devid integer, primary key (dcid, objid, devinc));

create table joins (dcid integer, objid integer, devid integer, joinid integer, devinc integer, title varchar(100),
                    ktt integer, ktn integer, recalc integer, primary key (dcid, objid, devid, joinid));

create table meters (meter integer primary key, title varchar(100));

create table channels (dcid integer, objid integer, devid integer, joinid integer, chanid integer, sernum varchar(50),
                       meter integer, ar integer, direction integer, primary key (dcid, objid, devid, joinid, chanid));

create table treelogical (idtree integer primary key, idparent integer, name varchar(100));

create table consumer (idconsumer integer, dcid integer, objid integer, devid integer, joinid integer, chanid integer,
                       docnum varchar(50), firstname varchar(100), secondname varchar(100), lastname varchar(100),
                       numapartment varchar(20), idtreenode integer);

create table cdi (dcid integer, objid integer, devid integer, joinid integer, chanid integer, stamp timestamp,
                  val numeric, reliable integer, tariffid integer);

create table vhh (dcid integer, objid integer, devid integer, joinid integer, chanid integer, stamp timestamp,
                  val numeric, reliable integer);

create table grp (idg double precision primary key, nm varchar(100));

create table season (idg double precision, ids double precision, bdt integer);

create table zone (idg double precision, ids double precision, idtf double precision, idtd integer, idz integer, ztime timestamp);

create table CONSUM (idg double precision, idcm integer, nm varchar(100));

create table subs (idg double precision, idcm integer, idsub integer, dcid integer, objid integer);

create table cons (idg double precision, idcm integer, idsub integer, idcn integer, dcid integer, objid integer,
                   devid integer, joinid integer, sign integer);

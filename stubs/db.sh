#!/usr/bin/env bash
# Stand-in for the program's SQL Server: starts Debian's PostgreSQL and creates the database that
# CommonLib.SqlHelper's default connection string names (controllib, user controllib), with the
# SQL Server pieces that ControlLib's SQL calls: the schema dbo and dbo.p_getpy.
set -euo pipefail
ver=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$ver" main start > /dev/null 2>&1 || pg_ctlcluster "$ver" main status > /dev/null
for i in $(seq 1 30); do pg_isready -q && break; sleep 1; done
psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }
[ "$(psql_admin "-c \"select 1 from pg_roles where rolname = 'controllib'\"")" = 1 ] ||
    psql_admin "-c \"create role controllib login password 'controllib'\""
[ "$(psql_admin "-c \"select 1 from pg_database where datname = 'controllib'\"")" = 1 ] ||
    psql_admin "-c \"create database controllib owner controllib\""
su postgres -c "psql -v ON_ERROR_STOP=1 -q -d controllib" <<'SQL'
set client_min_messages = warning;
create extension if not exists citext;
create schema if not exists dbo authorization controllib;
-- 汉字取拼音首字母（大写），其他字符不变；按 ICU 的拼音排序与各声母的首字比较。
-- 返回 citext，与 SQL Server 默认排序规则一样不区分大小写。
create or replace function dbo.p_getpy(s text) returns citext language sql immutable as $$
    select coalesce(string_agg(case when ch ~ '[一-鿿]' then coalesce(
        (select letter from (values ('B', '八'), ('C', '嚓'), ('D', '咑'), ('E', '妸'), ('F', '发'), ('G', '旮'),
            ('H', '哈'), ('J', '丌'), ('K', '咔'), ('L', '垃'), ('M', '妈'), ('N', '拏'), ('O', '噢'), ('P', '妑'),
            ('Q', '七'), ('R', '呥'), ('S', '仨'), ('T', '他'), ('W', '屲'), ('X', '夕'), ('Y', '丫'), ('Z', '帀'))
            as b(letter, first_char)
         where first_char collate "zh-x-icu" <= ch collate "zh-x-icu"
         order by first_char collate "zh-x-icu" desc limit 1), 'A')
        else ch end, '' order by i), '')::citext
    from unnest(string_to_array(s, null)) with ordinality as t(ch, i)
$$;
-- SQL Server 把数字等字段转为文本后再取拼音
create or replace function dbo.p_getpy(v anyelement) returns citext language sql immutable as $$
    select dbo.p_getpy(v::text)
$$;
-- SQL Server 在 like 时把数字字段转为文本
create or replace function dbo.number_like(numeric, text) returns boolean language sql immutable as $$
    select $1::text like $2
$$;
drop operator if exists public.~~ (numeric, text);
create operator public.~~ (leftarg = numeric, rightarg = text, function = dbo.number_like);
grant usage on schema dbo to public;
SQL

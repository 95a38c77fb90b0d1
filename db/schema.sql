-- Report's tables, for the application-server stand-in (stubs/Server), which runs this file on
-- SQLite when its database file is absent.

create table t_report (
    id integer primary key autoincrement,
    parent_id integer not null default 0,
    name text not null,
    report_sql text,
    memo text
);

create table t_report_variable (
    id integer primary key autoincrement,
    report_id integer not null references t_report (id),
    display_index integer not null,
    name text,
    variable text,
    input_type text,
    input_dictionary text,
    input_enum text,
    default_value text,
    is_display integer,
    is_editable integer,
    is_require integer,
    memo text
);

create table t_report_dictionary (
    id integer primary key autoincrement,
    name text not null,
    sql text
);

create table t_role (
    id integer primary key autoincrement,
    name text not null
);

create table t_report_role (
    report_id integer not null references t_report (id),
    role_id integer not null references t_role (id),
    primary key (report_id, role_id)
);

create table t_user (
    id integer primary key autoincrement,
    account text not null unique,
    name text
);

create table t_user_role (
    user_id integer not null references t_user (id),
    role_id integer not null references t_role (id),
    primary key (user_id, role_id)
);

create table t_organization (
    id integer primary key autoincrement,
    name text not null,
    alias text,
    type integer not null,
    address text,
    contact text,
    phone text,
    create_user text,
    create_date text not null default (datetime('now', 'localtime')),
    modify_user text,
    modify_date text,
    status integer not null default 1,
    memo text
);

-- The user whose account src/App.config names, with one role.
insert into t_role (name) values ('Administrators');
insert into t_user (account, name) values ('admin', 'Administrator');
insert into t_user_role (user_id, role_id) values (1, 1);

-- QCHAT2010: the tables the library reads, and the site's settings row.
create table Q_System_info (
    vip0 float, vip1 float, vip2 float, vip3 float,
    sktime int, vip1days int, vip2days int, vip3days int,
    svip0 int, bd float, stopip varchar(255), pointline int,
    onezfID varchar(50), onezfMD5 varchar(50)
);
insert into Q_System_info (vip0, vip1, vip2, vip3, sktime, vip1days, vip2days, vip3days, svip0, bd, stopip, pointline, onezfID, onezfMD5)
values (10, 50, 100, 200, 60, 30, 90, 365, 1, 0.5, '', 100, '10001', 'qchatmd5key');
create table Q_Order (
    orderid varchar(32), moneyid varchar(20), payStatus int
);
